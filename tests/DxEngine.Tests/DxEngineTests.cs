using System;
using System.IO;
using DxEngine.Scene3D;
using DxEngine.Utils;
using SharpDX;
using Xunit;

namespace DxEngine.Tests
{
    public class DxEngineTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "DxEngine.Tests", Guid.NewGuid().ToString("N"));

        public DxEngineTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void DirectionOfARotatedMatrixTurnsBackToForwardUnderTheInverseRotation()
        {
            var rotation = Matrix.RotationYawPitchRoll(0.7f, -0.3f, 0.2f);
            var world = rotation * Matrix.Translation(4, -2, 9);

            // The translation does not move the direction; undoing the rotation gives forward back.
            var direction = world.GetDirection();
            var back = Vector3.TransformNormal(direction, Matrix.Invert(rotation));

            AssertClose(Vector3.UnitZ, back);
            Assert.Equal(new Vector3(4, -2, 9), world.GetPosition());

            // The angles come back from the rotation's cells; position and scale are written
            // into the caller's matrix.
            AssertClose(new Vector3(0.6f, -0.25f, 0.4f), Matrix.RotationYawPitchRoll(0.6f, -0.25f, 0.4f).GetYawPitchRoll());
            var placed = Matrix.Identity;
            placed.SetPosition(new Vector3(1, 2, 3));
            placed.SetScale(new Vector3(2, 3, 4));
            Assert.Equal(Matrix.Scaling(2, 3, 4) * Matrix.Translation(1, 2, 3), placed);
        }

        [Fact]
        public void EachVisibleSceneNodeIsDrawnOnceAndAHiddenSubtreeNotAtAll()
        {
            // root -> A -> B -> C, and a hidden D with its child E under A. (The 2-D scene node
            // walks its children the same way; its scene's Direct3D types don't load under Mono.)
            var root = new SceneNode(null);
            var a = new CountingNode3D();
            var b = new CountingNode3D();
            var c = new CountingNode3D();
            var d = new CountingNode3D { IsVisible = false };
            var e = new CountingNode3D();
            root.AddChild(a);
            a.AddChild(b);
            b.AddChild(c);
            a.AddChild(d);
            d.AddChild(e);

            root.Render();

            Assert.Equal(new[] { 1, 1, 1, 0, 0 }, new[] { a.Draws, b.Draws, c.Draws, d.Draws, e.Draws });
        }

        private sealed class CountingNode3D : SceneNode
        {
            public int Draws;

            public CountingNode3D() : base(null) { }

            public override void Render()
            {
                Draws++;
                base.Render();
            }
        }

        [Fact]
        public void SettingsComeFromTheDxengineSettingsFileBesideTheAssembly()
        {
            var file = Path.Combine(Path.GetDirectoryName(typeof(Settings).Assembly.Location), "dxengine.settings");
            File.WriteAllText(file, "<Settings><SupportDebugMode>true</SupportDebugMode></Settings>");
            try
            {
                Assert.True(ServiceLocator.Instance.Settings.IsSupportDebugMode);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SafeIncrementFileNameSkipsAnIndexThatExists()
        {
            File.WriteAllText(Path.Combine(_folder, "dxengine_001.vsglog"), "");

            var name = FileHelper.SafeIncrementFileName(Path.Combine(_folder, "dxengine_{0}.vsglog"), 3);

            Assert.Equal(Path.Combine(_folder, "dxengine_002.vsglog"), name);
        }

        [Fact]
        public void XmlParserReadsBackWhatItSaved()
        {
            var file = Path.Combine(_folder, "saved.settings");
            XmlParser.Save(file, new Settings { SupportDebugModeString = "TRUE" });

            var settings = XmlParser.Parse<Settings>(file);

            Assert.True(settings.IsSupportDebugMode);
            Assert.Contains("<SupportDebugMode>True</SupportDebugMode>", File.ReadAllText(file));
        }

        [Fact]
        public void CameraMapsTheTargetToTheScreenCentreBetweenNearAndFar()
        {
            var camera = new Camera();
            camera.SetViewParams(new Vector3(0, 0, -5), new Vector3(0, 0, 5), Vector3.UnitY);
            camera.SetPerspectiveProjParams(MathUtil.PiOverTwo, 1f, 1f, 100f);

            // The eye is the view's origin and the target lies straight ahead (+Z, left-handed).
            AssertClose(Vector3.Zero, Vector3.TransformCoordinate(new Vector3(0, 0, -5), camera.View));
            AssertClose(new Vector3(0, 0, 10), Vector3.TransformCoordinate(new Vector3(0, 0, 5), camera.View));

            // With a 90 degree field of view, a point as far up as it is ahead, on the near plane,
            // lands on the top edge at depth 0; one on the far plane at depth 1.
            AssertClose(new Vector3(0, 1, 0), Vector3.TransformCoordinate(new Vector3(0, 1, 1), camera.Projection));
            AssertClose(new Vector3(0, 0, 1), Vector3.TransformCoordinate(new Vector3(0, 0, 100), camera.Projection));
        }

        private static void AssertClose(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 1e-4f, $"expected {expected}, got {actual}");
        }
    }
}
