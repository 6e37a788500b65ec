using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Data;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore;
using Minoza.Model.Layout;
using Minoza.Model.Tool;
using Minoza.BusinessCore.FocalLaws;

namespace Minoza.Model.Layout.Data
{
  ///<summary>
  /// Data converter for amplitude palette values. Does not convert the axis values since it isn't performance limiting
  /// to do it the plain <see cref="IReadOnlyAxis"/>.
  /// </summary>
  internal class PaletteAccessor
  {
    private readonly ConvertibleReadonlyList<float, int> _indices;
    private Func<float, int> _converter;
    /// <summary>
    /// Palette indices run from 0 to 255.
    /// </summary>
    private const int PaletteStart = 0;
    private const int PaletteRange = 255;

    private float _axisStart; // Starting point of the axis, used as the axis zero
    private float _axisRange; // Range of the axis

    public IReadOnlyList<int> Indices => _indices;

    /// <summary>
    /// Used for clipping.
    /// </summary>
    public enum ClippingMode
    {
      /// <summary>
      /// Produces a normal conversion. Values 50% of the axis range will have a value 127. Output can be 
      /// above range <see cref="PaletteRange"/> or below palette start 0. Used for encoders, not conventional scans.
      /// </summary>
      Off = 0,

      /// <summary>
      /// Clips the amplitude. No values will show below the min value <see cref="PaletteStart"/>. Should be used for
      /// amplitude and time conventional scans.
      /// </summary>
      MinOnly = 1,

      /// <summary>
      /// Clips the amplitude. No values will show above the max value <see cref="PaletteRange"/>. TOFD does this.
      /// </summary>
      MaxOnly = 2,

      /// <summary>
      /// Clips the amplitude on both ends.
      /// </summary>
      Both = 3
    }

    /// <summary>
    /// Constructor for a <see cref="PaletteAccessor"/>
    /// </summary>
    /// <remarks>This constructor should only be used where the axis is guaranteed to be constant,
    /// or movement of the axis will be explicitly handled outside <see cref="PaletteAccessor"/>.</remarks>
    /// <param name="values">Array of <see cref="float"/> representing raw data.</param>
    /// <param name="clippingMode">Describes rules to apply when working on <paramref name="values"/> outside
    /// the axis limits.</param>
    private PaletteAccessor(IReadOnlyList<float> values, ClippingMode clippingMode)
    {
      values.ThrowIfNull(nameof(values));

      _converter = ChooseConverter(clippingMode);
      // Conversion happens on each read through the list, so it uses the axis limits current at
      // that time.
      _indices = new ConvertibleReadonlyList<float, int>(values, value => _converter(value));
    }

    /// <summary>
    /// Use this constructor when the palette range is given explicitly rather than by an axis.
    /// </summary>
    public PaletteAccessor(IReadOnlyList<float> values, ClippingMode clippingMode, float start, float end)
      : this(values, clippingMode)
    {
      UpdateAxisLimits(start, end);
    }

    /// <summary>
    /// Takes new axis limits and clipping rules; the indices already handed out follow them on
    /// their next read.
    /// </summary>
    public void UpdateAxis(IReadOnlyAxis businessAxis, ClippingMode clippingMode)
    {
      UpdateAxisLimits(businessAxis);
      _converter = ChooseConverter(clippingMode);
    }

    /// <summary>
    /// Constructor for a <see cref="PaletteAccessor"/>
    /// </summary>
    /// <remarks>Use this constructor if the axis is known and is constant, so its value does not have to be set after.
    /// </remarks>
    /// <param name="values">Array of <see cref="float"/> representing raw data.</param>
    /// <param name="businessAxis">Axis limits from business core. Used to calculate the values in the
    /// user's unit. Not updated here.</param>
    /// <param name="clippingMode">Describes rules to apply when working on <paramref name="values"/> outside
    /// the axis limits.</param>
    public PaletteAccessor(IReadOnlyList<float> values, IReadOnlyAxis businessAxis, ClippingMode clippingMode)
      : this(values, clippingMode)
    {
      // The limits are read once; later changes to businessAxis are not seen by this accessor.
      UpdateAxisLimits(businessAxis);
    }

    private void UpdateAxisLimits(IReadOnlyAxis businessAxis)
    {
      businessAxis.ThrowIfNull(nameof(businessAxis));

      UpdateAxisLimits((float)businessAxis.Start, (float)businessAxis.End);
    }

    private void UpdateAxisLimits(float start, float end)
    {
      _axisStart = start;
      _axisRange = end - start;
    }

    private Func<float, int> ChooseConverter(ClippingMode mode)
    {
      switch (mode)
      {
        case ClippingMode.Off:
          return ConvertNoClip;
        case ClippingMode.MinOnly:
          return ConvertClipMin;
        case ClippingMode.MaxOnly:
          return ConvertClipMax;
        case ClippingMode.Both:
          return ConvertClipBoth;
        default:
          throw new NotSupportedException();
      }
    }

    private int ConvertClipMin(float value)
    {
      // Example: start 0, range 10, value 5 gives 0.5, which becomes index 128 after rounding
      // 127.5.
      var valueInRange = (value - _axisStart) / _axisRange;

      if (valueInRange < 0)
      {
        return PaletteStart;
      }

      // Values above the range are not clipped here and can give indices above 255.
      return (int)Math.Round(valueInRange * PaletteRange);
    }

    private int ConvertClipMax(float value)
    {
      var valueInRange = (value - _axisStart) / _axisRange;

      if (valueInRange > 1)
      {
        return PaletteRange;
      }

      return (int)Math.Round(valueInRange * PaletteRange);
    }

    private int ConvertClipBoth(float value)
    {
      var valueInRange = (value - _axisStart) / _axisRange;

      if (valueInRange < 0)
      {
        return PaletteStart;
      }

      if (valueInRange > 1)
      {
        return PaletteRange;
      }

      return (int)Math.Round(valueInRange * PaletteRange);
    }

    private int ConvertNoClip(float value)
    {
      // A zero axis range makes the division give infinity or NaN, and the cast to int is then
      // undefined.
      return (int)Math.Round((value - _axisStart) / _axisRange * PaletteRange);
    }
  }
}
