/*
 * Publishes the current part's solid shape as a read-only property; the `End`, `Side` and `Top`
 * contours always return null. Registration puts observers on each part's shape and dimension
 * values, and any change re-runs the base `Update`, which reads the shape again for the current
 * part type. When a pipe or curved plate is viewed from `End` with a circumferential scan,
 * `IsPlateForPipe` is set and the pipe's plate shape is shown instead. `UpdateSolid(Perspective)`
 * stores the perspective so that later updates apply the same rule.
 */
namespace Minoza.Model.Specimen;

using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Tool;
using BusinessCore.Specimen;
using FoundationCLI.Geometry3D;
using Layout;

internal class SynchronizedSpecimenSolid : SynchronizedSpecimenBase, ITransformableSpecimenSolid
{
	private readonly SimpleValueProperty<ISolid> _solidProperty;
	private Perspective _perspective;
	private ISolid _solid;

	public IValueProperty<IContour> End => null;
	public IValueProperty<IContour> Side => null;
	public IValueProperty<ISolid> Solid => _solidProperty;
	public IValueProperty<IContour> Top => null;

	public SynchronizedSpecimenSolid(IObservableValue<BusinessCore.Specimen.ISpecimen> specimen)
		: base(specimen)
	{
		_solid = null;

		// A setter is supplied, but `isReadonly` returns true.
		ISolid getter() => _solid;
		void setter(ISolid value) => _solid = value;
		bool isReadonly() => true;

		_solidProperty = new SimpleValueProperty<ISolid>(getter, setter, isReadonly);

		// The solid is filled first, then part observers are attached; the base constructor only
		// bound the specimen.
		Update();
		UpdatePartRegistration();
	}

	public void UpdateSolid(Perspective perspective)
	{
		_perspective = perspective;
		// Cleared on every call, so only the branch below can leave it set.
		Specimen.Value.IsPlateForPipe = false;

		if (perspective == Perspective.End &&
			(Specimen.Value.PartType.Value == PartType.Pipe ||
			Specimen.Value.PartType.Value == PartType.CurvedPlate) &&
			Specimen.Value.Pipe.ScanOrientation.Value == ScanOrientation.Circumferential)
		{
			Specimen.Value.IsPlateForPipe = true;
			Update(Specimen.Value.Pipe.Plate);
		}
		else
		{
			// `Update(IPipe)` repeats the End/circumferential check using the stored perspective
			// and returns early when `Pipe` is null.
			Update(Specimen.Value.Pipe);
		}

		// Re-attaches observers for whatever part type is now current.
		UpdatePartRegistration();
	}

	protected override void Update(BusinessCore.Specimen.IPlate plate)
		=> UpdateSolid(plate.Shape.Value);

	protected override void Register(BusinessCore.Specimen.IPlate plate)
	{
		AddPartObserver(plate.Shape, OnSpecimenShapeChanged);
		AddPartObserver(plate.Length, OnSpecimenDimensionChanged);
		AddPartObserver(plate.Width, OnSpecimenDimensionChanged);
		AddPartObserver(plate.Thickness, OnSpecimenDimensionChanged);
	}

	protected override void Update(BusinessCore.Specimen.IPipe pipe)
	{
		Specimen.Value.IsPlateForPipe = false;

		if (pipe == null)
		{
			return;
		}

		// Uses `_perspective`, which holds the enum default until `UpdateSolid(Perspective)` has
		// been called.
		if (_perspective == Perspective.End &&
			Specimen.Value.Pipe.ScanOrientation.Value == ScanOrientation.Circumferential)
		{
			Specimen.Value.IsPlateForPipe = true;
			UpdateSolid(pipe.Plate.Shape.Value);
			return;
		}

		UpdateSolid(pipe.Shape.Value);
	}

	protected override void Register(BusinessCore.Specimen.IPipe pipe)
	{
		AddPartObserver(pipe.Shape, OnSpecimenShapeChanged);
		AddPartObserver(pipe.Length, OnSpecimenDimensionChanged);
		AddPartObserver(pipe.OuterRadius, OnSpecimenDimensionChanged);
		AddPartObserver(pipe.Thickness, OnSpecimenDimensionChanged);
	}

	protected override void Update(BusinessCore.Specimen.IBar bar)
		=> UpdateSolid(bar.Shape.Value);

	protected override void Register(BusinessCore.Specimen.IBar bar)
	{
		AddPartObserver(bar.Shape, OnSpecimenShapeChanged);
		AddPartObserver(bar.Length, OnSpecimenDimensionChanged);
		AddPartObserver(bar.Radius, OnSpecimenDimensionChanged);
	}

	/// <summary>
	/// Stores the shape and notifies; the property getter reads `_solid` directly.
	/// </summary>
	private void UpdateSolid(ISolid solid)
	{
		_solid = solid;
		_solidProperty.NotifyValuePropertyChanged();
	}

	/// <summary>
	/// Both handlers ignore the new value and re-dispatch on the current part type, so a dimension
	/// change also refreshes the shape.
	/// </summary>
	private void OnSpecimenShapeChanged(ISolid solid)
		=> Update();

	private void OnSpecimenDimensionChanged(double value)
		=> Update();
}
