/*
 * Writes the header block of a B-scan export file. WriteHeader initializes the header builder with
 * the group and the settings, then appends its lines in a fixed order that defines the file
 * layout. It adds two fixed description lines and ends with the time row of sample positions. The
 * whole text is then written in one call to the file at the settings' FilePath.
 */
using Minoza.Model.Tool.GlobalWrapper;
using Minoza.Model.UltrasoundTechnology;
using System.Text;

namespace Minoza.Model.File.Export
{
    internal class ExportBScanHeaderWriter : IExportBScanHeaderWriter
    {
        private readonly IExportBScanHeaderBuilder _headerBuilder;
        private readonly IStreamWriterFactory _streamWriterFactory;

        public ExportBScanHeaderWriter(
            IExportBScanHeaderBuilder headerBuilder,
            IStreamWriterFactory streamWriterFactory)
        {
            _headerBuilder = headerBuilder;
            _streamWriterFactory = streamWriterFactory;
        }

        public void WriteHeader(IGroup group, ExportBScanDataSettings exportSettings)
        {
            // This call must come first, because every getter below reads the group and settings
            // given here.
            _headerBuilder.Initialize(group, exportSettings);

            var sb = new StringBuilder(300);

            sb.AppendLine(_headerBuilder.GetDataFileName());
            sb.AppendLine(_headerBuilder.GetDataFileDate());
            sb.AppendLine(_headerBuilder.GetGroupName());
            sb.AppendLine(_headerBuilder.GetFocalLaw());
            sb.AppendLine(_headerBuilder.GetBScanType());

            sb.AppendLine(_headerBuilder.GetScanStart());
            sb.AppendLine(_headerBuilder.GetScanQty());
            sb.AppendLine(_headerBuilder.GetScanResolution());

            sb.AppendLine(_headerBuilder.GetIndexStart());
            sb.AppendLine(_headerBuilder.GetIndexQty());
            sb.AppendLine(_headerBuilder.GetIndexResolution());

            sb.AppendLine(_headerBuilder.GetUSoundStart());
            sb.AppendLine(_headerBuilder.GetUSoundQty());

            sb.AppendLine(_headerBuilder.GetNetDigitizingFrequencyHertz());
            sb.AppendLine(_headerBuilder.GetNetDigitizingFrequencyTime());
            sb.AppendLine(_headerBuilder.GetEffectiveDigitizingFrequencyHertz());

            sb.AppendLine(_headerBuilder.GetAmplitudeMinimum());
            sb.AppendLine(_headerBuilder.GetAmplitudeMaximum());
            sb.AppendLine(_headerBuilder.GetAmplitudeStart());
            sb.AppendLine(_headerBuilder.GetAmplitudeResolution());
            sb.AppendLine(_headerBuilder.GetAmplitudeScale());
            sb.AppendLine(_headerBuilder.GetAmplitudeUnit());

            sb.AppendLine("Columns represent time, expressed in nanoseconds.");
            sb.AppendLine("Values are displayed in amplitude (%).");

            // This uses Append, not AppendLine, so the time row is the last line and gets no
            // trailing line break from this method.
            sb.Append(_headerBuilder.GetUltrasoundHeader());

            // The writer comes from the injected factory, and the using block disposes it even
            // when Write throws.
            using (IStreamWriter streamWriter =
                _streamWriterFactory.CreateStreamWriter(exportSettings.FilePath, false))
            {
                var msgBytes = sb.ToString();
                streamWriter.Write(msgBytes);
            }
        }
    }
}
