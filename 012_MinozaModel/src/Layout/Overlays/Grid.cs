/*
 * Holds a grid overlay's settings: visibility and color accessors bound in by callers, and
 * horizontal and vertical axis definitions whose cell quantity can be bound. Visibility and color
 * bindings reject null. A cell-quantity binding is applied only to an axis definition that is
 * already set, so the definitions must be assigned before either cell-quantity bind call.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout;
using Minoza.Model.Display.Colors;

namespace Minoza.Model.Layout.Overlays
{
  internal class Grid : IGrid
  {
    public IValueProperty<bool> IsVisible { get; private set; }

    public IValueProperty<AscanGridColorType> Color { get; private set; }

    public AxisGridDefinition HorizontalAxisDefinition { get; set; }

    public AxisGridDefinition VerticalAxisDefinition { get; set; }

    public void BindVisibility(IValueProperty<bool> visibilityAccessor)
    {
      if (visibilityAccessor == null)
      {
        throw new System.ArgumentNullException("visibilityAccessor");
      }

      IsVisible = visibilityAccessor;
    }

    public void BindColor(IValueProperty<AscanGridColorType> colorAccessor)
    {
      if (colorAccessor == null)
      {
        throw new System.ArgumentNullException("colorAccessor");
      }

      Color = colorAccessor;
    }

    public void BindHorizontalCellQuantity(INumericProperty<int> cellQuantityAccessor)
    {
      // With no definition set, the accessor is dropped without error, and a definition assigned
      // later will not receive it; the accessor itself is not null-checked.
      if(HorizontalAxisDefinition == null)
      {
        return;
      }

      HorizontalAxisDefinition.CellQuantity = cellQuantityAccessor;
    }

    public void BindVerticalCellQuantity(INumericProperty<int> cellQuantityAccessor)
    {
      if(VerticalAxisDefinition == null)
      {
        return;
      }

      VerticalAxisDefinition.CellQuantity = cellQuantityAccessor;
    }
  }
}
