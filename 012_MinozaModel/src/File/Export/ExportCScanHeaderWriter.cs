/*
 * Writes the header block of a C-scan export file. After initializing the header builder with the
 * group, the data source and the settings, it appends the common lines, then the lines that depend
 * on the kind of data source, then the thickness bounds. It writes the whole text in one call to
 * the file at FilePath.
 */
using Minoza.Model.Tool.GlobalWrapper;
using Minoza.Model.UltrasoundTechnology;
using System.Text;

namespace Minoza.Model.File.Export
{
    internal class ExportCScanHeaderWriter : IExportCScanHeaderWriter
    {
        private readonly IExportCScanHeaderBuilder _headerBuilder;
        private readonly IStreamWriterFactory _streamWriterFactory;

        public ExportCScanHeaderWriter(
            IExportCScanHeaderBuilder headerBuilder,
            IStreamWriterFactory streamWriterFactory)
        {
            _headerBuilder = headerBuilder;
            _streamWriterFactory = streamWriterFactory;
        }

        public void WriteHeader(IGroup group, CScanDataSource cscanDataSource, ExportCScanDataSettings exportSettings)
        {
            // This must precede the getters, which all read what is stored here.
            _headerBuilder.Initialize(group, cscanDataSource, exportSettings);

            var sb = new StringBuilder(300);

            sb.AppendLine(_headerBuilder.GetDataFileName());
            sb.AppendLine(_headerBuilder.GetDataFileDate());
            sb.AppendLine(_headerBuilder.GetGroupName());
            sb.AppendLine(_headerBuilder.GetFocalLaw());
            sb.AppendLine(_headerBuilder.GetGateName());
            sb.AppendLine(_headerBuilder.GetCScanType());

            sb.AppendLine(_headerBuilder.GetScanStart());
            sb.AppendLine(_headerBuilder.GetScanQty());
            sb.AppendLine(_headerBuilder.GetScanResolution());

            sb.AppendLine(_headerBuilder.GetIndexStart());
            sb.AppendLine(_headerBuilder.GetIndexQty());
            sb.AppendLine(_headerBuilder.GetIndexResolution());

            sb.AppendLine(_headerBuilder.GetGateStart());
            sb.AppendLine(_headerBuilder.GetGateLength());
            sb.AppendLine(_headerBuilder.GetGateLevel());

            // Only one branch runs: thickness adds its resolution, amplitude adds bit depth plus
            // the amplitude range and resolution, and position adds its resolution. A source with
            // none of the three flags adds nothing here.
            if (cscanDataSource.IsThickness)
            {
                sb.AppendLine(_headerBuilder.GetThicknessResolution());
            }
            else if (cscanDataSource.IsAmplitude)
            {
                sb.AppendLine(_headerBuilder.GetBitDepth());

                sb.AppendLine(_headerBuilder.GetAmplitudeStart());
                sb.AppendLine(_headerBuilder.GetAmplitudeEnd());
                sb.AppendLine(_headerBuilder.GetAmplitudeResolution());
            }
            else if (cscanDataSource.IsPosition)
            {
                sb.AppendLine(_headerBuilder.GetPositionResolution());
            }
            // The minimum and maximum thickness lines are written for every kind of source, not
            // only for thickness.
            sb.AppendLine(_headerBuilder.GetMinThickness());
            sb.AppendLine(_headerBuilder.GetMaxThickness());

            // The using block disposes the writer even when Write throws.
            using (IStreamWriter streamWriter =
                _streamWriterFactory.CreateStreamWriter(exportSettings.FilePath, false))
            {
                var msgBytes = sb.ToString();
                streamWriter.Write(msgBytes);
            }
        }
    }
}
