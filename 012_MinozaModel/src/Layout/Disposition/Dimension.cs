/*
 * Holds the sizing rules for one layout dimension: a proportion, minimum and maximum pixel counts,
 * a shared ruler flag and a real pixel size. RealSizePixels is a value property over a private
 * field whose setter clamps negative sizes to zero. The copy constructor takes every member from
 * another IDimension, and Fill is a shared instance with proportion 1.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Tool;
using System;

namespace Minoza.Model.Layout.Disposition
{
    public class Dimension : IDimension
    {
        private int _dimension;

        #region IDimension Members

        public float LayoutProportion { get; set; }
        public int MinimumPixels { get; set; }
        public int MaximumPixels { get; set; }
        public IValueProperty<int> RealSizePixels { get; }
        public bool HasSharedRuler { get; set; }
        #endregion

        /// <summary>
        /// A single static instance; its setters are public, so a change made through Fill is seen
        /// by every user of Fill.
        /// </summary>
        public static Dimension Fill { get; } = new Dimension { LayoutProportion = 1 };

        public Dimension()
        {
            // Reads and writes of RealSizePixels go through GetDimension and SetDimension, so
            // assigning -5 stores 0.
            RealSizePixels = new SimpleValueProperty<int>(GetDimension, SetDimension, () => false);
        }

        /// <summary>
        /// this() runs first, so RealSizePixels exists before it is copied into. A null argument
        /// throws before anything is copied, and the copied real size passes through SetDimension
        /// again.
        /// </summary>
        public Dimension(IDimension other) : this()
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            LayoutProportion = other.LayoutProportion;
            MinimumPixels = other.MinimumPixels;
            MaximumPixels = other.MaximumPixels;
            RealSizePixels.Value = other.RealSizePixels.Value;
            HasSharedRuler = other.HasSharedRuler;
        }

        private int GetDimension()
        {
            return _dimension;
        }
        private void SetDimension(int value)
        {
            // Clamps negative values to zero: -12 becomes 0, and 240 stays 240.
            _dimension = Math.Max(0, value);
        }
    }
}
