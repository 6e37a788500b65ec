// Stand-in for the DXF reading library (IxMilia.Dxf, not served by the package registry here): an
// ASCII DXF file read as pairs of lines (group code, value). The HEADER section gives the drawing
// units ($INSUNITS), the ENTITIES section the lines, circles, arcs, ellipses, polylines and splines;
// other sections and entity types are skipped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IxMilia.Dxf.Entities;

namespace IxMilia.Dxf
{
    public class DxfFile
    {
        public DxfHeader Header { get; } = new DxfHeader();
        public IList<DxfEntity> Entities { get; } = new List<DxfEntity>();

        public static DxfFile Load(string path)
        {
            var file = new DxfFile();
            // Each line is read as text and each group code goes through int.Parse, so a binary
            // DXF file fails here in this stub, unlike IxMilia.Dxf, whose Load also reads binary
            // DXF.
            file.Read(File.ReadAllLines(path));
            return file;
        }

        /// <summary>
        /// The box of all entities; a file without entities gives an empty box at the origin.
        /// </summary>
        public DxfBoundingBox GetBoundingBox()
        {
            var points = Entities.SelectMany(e => e.GetExtentPoints()).ToList();
            if (points.Count == 0)
                return new DxfBoundingBox(new DxfPoint(0, 0, 0), new DxfPoint(0, 0, 0));

            return new DxfBoundingBox(
                new DxfPoint(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                new DxfPoint(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)));
        }

        private static DxfEntity CreateEntity(string type)
        {
            switch (type)
            {
                case "LINE": return new DxfLine();
                case "CIRCLE": return new DxfCircle();
                case "ARC": return new DxfArc();
                case "ELLIPSE": return new DxfEllipse();
                case "POLYLINE": return new DxfPolyline();
                case "LWPOLYLINE": return new DxfLwPolyline();
                case "SPLINE": return new DxfSpline();
                default: return null;
            }
        }

        private void Read(string[] lines)
        {
            string section = null;
            var expectSectionName = false;
            string headerVariable = null;
            Action<int, string> apply = null;
            DxfPolyline openPolyline = null;

            for (var i = 0; i + 1 < lines.Length; i += 2)
            {
                var code = int.Parse(lines[i].Trim());
                var value = lines[i + 1].Trim();

                if (code == 0)
                {
                    apply = null;
                    if (value == "EOF")
                        return;
                    if (value == "SECTION")
                    {
                        expectSectionName = true;
                        continue;
                    }

                    if (value == "ENDSEC")
                    {
                        section = null;
                        openPolyline = null;
                        continue;
                    }

                    if (section != "ENTITIES")
                        continue;

                    if (value == "VERTEX" && openPolyline != null)
                    {
                        var vertex = new DxfVertex();
                        openPolyline.Vertices.Add(vertex);
                        apply = vertex.Apply;
                        continue;
                    }

                    openPolyline = null;
                    var entity = CreateEntity(value);
                    if (entity == null)
                        continue;
                    Entities.Add(entity);
                    apply = entity.Apply;
                    openPolyline = entity as DxfPolyline;
                    continue;
                }

                if (expectSectionName && code == 2)
                {
                    section = value;
                    expectSectionName = false;
                    continue;
                }

                if (section == "HEADER")
                {
                    if (code == 9)
                        headerVariable = value;
                    else if (headerVariable == "$INSUNITS" && code == 70)
                        Header.DefaultDrawingUnits = (DxfUnits)int.Parse(value);
                    continue;
                }

                apply?.Invoke(code, value);
            }
        }
    }
}
