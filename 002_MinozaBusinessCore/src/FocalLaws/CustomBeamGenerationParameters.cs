/*
 * Holds the inputs for custom phased-array beam generation: velocity, specimen, probe and the scan
 * elements. Velocity, specimen and probe are required and may later be replaced through their
 * setters. A second constructor builds a copy from another instance. Most other members are
 * get-only with no initializer, or return constants, so they keep default values such as zero,
 * false or null. The setup-related members keep no state of their own.
 */
using System;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Setup.FocalLaws;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.MultiElement;

namespace Minoza.BusinessCore.FocalLaws
{
	internal sealed class CustomBeamGenerationParameters : IConfigurablePhasedArrayBeamGenerationParameters, IBeamGenerationParametersCopyable
	{
		public event Action OnBeamGenerationParametersChanged;

		public CustomBeamGenerationParameters(IPhasedArrayProbe probe, IVelocity velocity, ISpecimen specimen,
											  ScanElements elements)
		{
			// A null velocity, specimen or probe throws ArgumentNullException before any field is
			// set; the scan elements are not checked.
			this.Velocity = velocity ?? throw new ArgumentNullException(nameof(velocity));
			this.Specimen = specimen ?? throw new ArgumentNullException(nameof(specimen));
			this.Probe = probe ?? throw new ArgumentNullException(nameof(probe));

			this.RaiseOnBeamGenerationParametersChanged();
			this.ScanElements = elements;
		}

		public CustomBeamGenerationParameters(CustomBeamGenerationParameters other)
		{
			if (other == null)
			{
				throw new ArgumentNullException(nameof(other));
			}

			// Only velocity, specimen, probe and scan elements come from the source.
			// ProbePositioning, SkewAngle, focus settings and HasReceiver start at their defaults.
			this.Velocity = other.Velocity;
			this.Specimen = other.Specimen;
			this.Probe = other.Probe;
			// The scan elements are rebuilt through the ScanElements constructor from the
			// source's, while the other three are plain reference assignments.
			this.ScanElements = new ScanElements(other.ScanElements);
			this.RaiseOnBeamGenerationParametersChanged();
		}

		public FormationType BeamFormationType { get; }

		public IVelocity Velocity { get; set; }

		public ISpecimen Specimen { get; set; }

		/// <summary>
		/// Callers that use the common interface get the same phased-array probe, seen as a plain
		/// IProbe.
		/// </summary>
		IProbe ICommonBeamGenerationParameters.Probe => this.Probe;

		public IPhasedArrayProbe Probe { get; set; }

		public IProbePositioning ProbePositioning { get; set; }

		public IBoundedValue<double> FocusDepth { get; }

		public double SkewAngle { get; set; }

		public double MinimumSkewAngle { get; }

		public double MaximumSkewAngle { get; }

		public double MaximumSkewAngleStep { get; }

		public double MinimumSkewAngleStep { get; }

		public bool IsSkewAngleReadonly { get; }

		/// <summary>
		/// Reads through to the scan elements, so it follows any change made to them.
		/// </summary>
		public int LastUsedElement => this.ScanElements.LastUsedElement;

		public FocusingType FocusingDepthType { get; set; }

		public System.Collections.Generic.IReadOnlyCollection<FocusingType> AvailableFocusingDepthTypes => null;

		public double FocusDistance { get; set; }

		public double FocusAngle { get; set; }

		public double MinimumFocusAngle => 0;

		public double MaximumFocusAngle => 0;

		public ScanElements ScanElements { get; }

		public bool HasReceiver { get; set; }

		public CustomBeamFormationSetup ExtractSetup()
		{
			// Each call returns a newly constructed setup that takes no values from this object.
			return new CustomBeamFormationSetup();
		}

		public void ApplySetup(CustomBeamFormationSetup newSetup)
		{
		}

		public void CompareSetupAndRaise(CustomBeamFormationSetup backup)
		{
		}

		private void RaiseOnBeamGenerationParametersChanged()
		{
			// The null-conditional call makes raising with no subscribers a no-op.
			this.OnBeamGenerationParametersChanged?.Invoke();
		}

		public void CopyFromSourceParameters(ICommonBeamGenerationParameters sourceParameters)
		{
		}

		public void OnStateChanged(State state)
		{
		}

		public void Dispose()
		{

		}
	}
}
