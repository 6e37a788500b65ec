/*
 * Versioned setup records for a device configuration, each with field-by-field value equality and,
 * in most types, a Clone that builds a new instance. DeviceSetup is the top-level record: it holds
 * hardware information, groups, alarms, digital inputs and the two technology setups, and compares
 * them part by part. Its DirectClone clones every part and then checks the copy with its own
 * Equals, so each part's Clone must reproduce every value that part's Equals looks at. Doubles are
 * compared with a tolerance through BaseUtil, and several hash codes are constant or count-based,
 * so they stay consistent with tolerant or reordering comparisons.
 */
namespace ModelSetupHistory.V1_0R34.Setup
{
	/// <summary>
	/// One alarm rule: the groups it watches, the conditions it checks, how they are combined, and
	/// how raising and the digital output behave. Equals and Clone both read every field, so a new
	/// field must be added to both or DeviceSetup.DirectClone will throw.
	/// </summary>
	public class AlarmSetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.AlarmSetup>
	{
		public uint ID;
		public bool IsEnabled;
		public bool IsDigitalOutputEnabled;
		/// <summary>
		/// Has no initializer, so it is null until assigned; Clone passes it to Enumerable.Select,
		/// which throws ArgumentNullException on null, so Clone needs both lists set.
		/// </summary>
		public System.Collections.Generic.List<uint> SelectedGroupIDs;
		public System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.Enums.AlarmConditionType> AlarmConditions;
		public ModelSetupHistory.V1_0R34.Setup.Enums.BooleanOperator Operator;
		public int CountToRaise;
		public int Delay;
		public int HoldTime;
		public ModelSetupHistory.V1_0R34.Setup.Enums.AlarmDigitalOutputType DigitalOutput;
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.AlarmSetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (ID != other.ID)
				return false;
			if (IsEnabled != other.IsEnabled)
				return false;
			if (IsDigitalOutputEnabled != other.IsDigitalOutputEnabled)
				return false;
			// Group IDs go through BaseUtil's IsContentEqual, while the conditions on the next
			// check must match element by element in the same order.
			if (!BaseUtil.Net.Collections.Comparison.IsContentEqual<uint>(SelectedGroupIDs, other.SelectedGroupIDs))
				return false;
			// SequenceEqual counts duplicates and order, so [A, B] and [B, A] differ here; it
			// throws ArgumentNullException if either list is null.
			if (!System.Linq.Enumerable.SequenceEqual(AlarmConditions, other.AlarmConditions))
				return false;
			if (Operator != other.Operator)
				return false;
			if (CountToRaise != other.CountToRaise)
				return false;
			if (Delay != other.Delay)
				return false;
			if (HoldTime != other.HoldTime)
				return false;
			if (DigitalOutput != other.DigitalOutput)
				return false;
			return true;
		}
		public override bool Equals(object obj) { return Equals(obj as ModelSetupHistory.V1_0R34.Setup.AlarmSetup); }
		/// <summary>
		/// A constant hash puts every AlarmSetup in one bucket, which stays consistent with Equals
		/// whatever fields it compares, at the cost of linear lookups in hashed collections.
		/// </summary>
		public override int GetHashCode() { return 0; }
		/// <summary>
		/// The two lists are rebuilt as new List instances, so editing the clone's lists leaves
		/// this instance's lists untouched; the elements are a uint and an enum, so copying them by
		/// value is a full copy.
		/// </summary>
		public ModelSetupHistory.V1_0R34.Setup.AlarmSetup Clone()
		{
			return new ModelSetupHistory.V1_0R34.Setup.AlarmSetup
			{
				ID = ID,
				AlarmConditions = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(AlarmConditions, item => item)),
				CountToRaise = CountToRaise,
				Delay = Delay,
				HoldTime = HoldTime,
				IsDigitalOutputEnabled = IsDigitalOutputEnabled,
				IsEnabled = IsEnabled,
				Operator = Operator,
				SelectedGroupIDs = new System.Collections.Generic.List<uint>(System.Linq.Enumerable.Select(SelectedGroupIDs, item => item)),
				DigitalOutput = DigitalOutput
			};
		}
	}
	/// <summary>
	/// A-scan display options; all fields are value types compared exactly, so Equals, GetHashCode
	/// and Clone each cover the same eight fields.
	/// </summary>
	public class AscanSetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.AscanSetup>
	{
		public ModelSetupHistory.V1_0R34.Setup.Enums.AscanAppearanceType Appearance;
		public bool ShowReadings;
		public bool ShowEnvelope;
		public bool ShowReferenceAmplitude;
		public bool ShowGrid;
		public int UltrasoundCellQuantity;
		public int AmplitudeCellQuantity;
		public ModelSetupHistory.V1_0R34.Setup.Enums.AscanGridColorType GridColor;
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.AscanSetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return Appearance == other.Appearance
				&& ShowReadings == other.ShowReadings
				&& ShowEnvelope == other.ShowEnvelope
				&& ShowReferenceAmplitude == other.ShowReferenceAmplitude
				&& ShowGrid == other.ShowGrid
				&& UltrasoundCellQuantity == other.UltrasoundCellQuantity
				&& AmplitudeCellQuantity == other.AmplitudeCellQuantity
				&& GridColor == other.GridColor;
		}
		public override bool Equals(object other) { return Equals(other as ModelSetupHistory.V1_0R34.Setup.AscanSetup); }
		/// <summary>
		/// Folds the fields in declaration order: each step multiplies the running value by 397 and
		/// XORs in the next field's hash; unchecked lets the products wrap on overflow instead of
		/// throwing. A bool contributes 1 for true and 0 for false.
		/// </summary>
		public override int GetHashCode() { return unchecked((((((((Appearance.GetHashCode() * 397) ^ ShowReadings.GetHashCode()) * 397 ^ ShowEnvelope.GetHashCode()) * 397 ^ ShowReferenceAmplitude.GetHashCode()) * 397 ^ ShowGrid.GetHashCode()) * 397 ^ UltrasoundCellQuantity.GetHashCode()) * 397 ^ AmplitudeCellQuantity.GetHashCode()) * 397 ^ GridColor.GetHashCode()); }
		public ModelSetupHistory.V1_0R34.Setup.AscanSetup Clone()
		{
			return new ModelSetupHistory.V1_0R34.Setup.AscanSetup
			{
				Appearance = Appearance,
				ShowReadings = ShowReadings,
				ShowEnvelope = ShowEnvelope,
				ShowReferenceAmplitude = ShowReferenceAmplitude,
				ShowGrid = ShowGrid,
				UltrasoundCellQuantity = UltrasoundCellQuantity,
				AmplitudeCellQuantity = AmplitudeCellQuantity,
				GridColor = GridColor
			};
		}
	}
	/// <summary>
	/// Wraps the single-element connector setup; it has a typed Equals without declaring
	/// IEquatable.
	/// </summary>
	public class ConventionalTechnologySetup
	{
		public ModelSetupHistory.V1_0R34.Setup.SingleElementConnectorSetup SingleElementConnectorSetup = new ModelSetupHistory.V1_0R34.Setup.SingleElementConnectorSetup();
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.ConventionalTechnologySetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// object.Equals treats two null connector setups as equal and a null against a
			// non-null one as unequal before calling the connector's own Equals.
			return object.Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
		}
		public override bool Equals(object other) { return Equals(other as ModelSetupHistory.V1_0R34.Setup.ConventionalTechnologySetup); }
		/// <summary>
		/// Hashes the number of probe assemblies in the connector setup, giving 0 when either the
		/// connector setup or its list is null.
		/// </summary>
		public override int GetHashCode() { return SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0; }
		public ModelSetupHistory.V1_0R34.Setup.ConventionalTechnologySetup Clone()
		{
			// Calls Clone on the connector setup directly, so a null SingleElementConnectorSetup
			// throws here; the field initializer supplies one.
			return new ModelSetupHistory.V1_0R34.Setup.ConventionalTechnologySetup
			{
				SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
			};
		}
	}
	/// <summary>
	/// Picks what a C-scan shows: thickness, position or amplitude flags, plus an optional gate.
	/// </summary>
	public class CScanSourceSetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.CScanSourceSetup>
	{
		public bool IsThickness;
		public bool IsPosition;
		public bool IsAmplitude;
		public System.Nullable<ModelSetupHistory.V1_0R34.Setup.Enums.GateID> Gate;
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.CScanSourceSetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return IsThickness == other.IsThickness
				&& IsPosition == other.IsPosition
				&& IsAmplitude == other.IsAmplitude
				&& Gate == other.Gate;
		}
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// The exact type check means an instance of a derived type never equals a base
			// instance through this overload.
			if (obj.GetType() != GetType())
				return false;
			return Equals((ModelSetupHistory.V1_0R34.Setup.CScanSourceSetup)obj);
		}
		public override int GetHashCode()
		{
			// A null Gate hashes to 0, so a source with no gate hashes the same as one whose three
			// flags alone produce that value.
			return ((IsThickness.GetHashCode() * 397 ^ IsPosition.GetHashCode()) * 397 ^ IsAmplitude.GetHashCode()) * 397 ^ Gate.GetHashCode();
		}
		public ModelSetupHistory.V1_0R34.Setup.CScanSourceSetup Clone()
		{
			return new ModelSetupHistory.V1_0R34.Setup.CScanSourceSetup
			{
				IsThickness = IsThickness,
				IsPosition = IsPosition,
				IsAmplitude = IsAmplitude,
				Gate = Gate
			};
		}
	}
	/// <summary>
	/// Cursor display options compared exactly on all three fields.
	/// </summary>
	public class CursorsSetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.CursorsSetup>
	{
		public ModelSetupHistory.V1_0R34.Setup.Enums.CursorMovingMode MovingMode;
		public bool ShowCursor;
		public bool ShowCursorValues;
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.CursorsSetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return MovingMode == other.MovingMode
				&& ShowCursor == other.ShowCursor
				&& ShowCursorValues == other.ShowCursorValues;
		}
		public override bool Equals(object other) { return Equals(other as ModelSetupHistory.V1_0R34.Setup.CursorsSetup); }
		/// <summary>
		/// Example: MovingMode with value 2, ShowCursor true, ShowCursorValues false gives
		/// ((2*397)^1)*397^0 = 795*397 = 315615.
		/// </summary>
		public override int GetHashCode() { return unchecked(((MovingMode.GetHashCode() * 397) ^ ShowCursor.GetHashCode()) * 397 ^ ShowCursorValues.GetHashCode()); }
		public ModelSetupHistory.V1_0R34.Setup.CursorsSetup Clone()
		{
			return new ModelSetupHistory.V1_0R34.Setup.CursorsSetup
			{
				MovingMode = MovingMode,
				ShowCursor = ShowCursor,
				ShowCursorValues = ShowCursorValues
			};
		}
	}
	/// <summary>
	/// A 2D point compared with BaseUtil's default tolerance. It overrides neither Equals(object)
	/// nor GetHashCode, so tolerant comparison happens only when the typed overload is chosen;
	/// calls typed as object use reference equality.
	/// </summary>
	public class SetupPoint
	{
		public double X;
		public double Y;
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.SetupPoint other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// An instance of a derived type never matches, even with the same coordinates.
			if (other.GetType() != GetType())
				return false;
			return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(X, other.X)
				&& BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Y, other.Y);
		}
	}
	/// <summary>
	/// A 3D vector compared per axis with the library's default tolerance; like SetupPoint it keeps
	/// the reference-based Equals(object) and GetHashCode.
	/// </summary>
	public class SetupVector : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.SetupVector>
	{
		public double X;
		public double Y;
		public double Z;
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.SetupVector other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (other.GetType() != GetType())
				return false;
			return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(X, other.X)
				&& BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Y, other.Y)
				&& BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Z, other.Z);
		}
	}
	/// <summary>
	/// One segment of the weld overlay outline, with two end points, an optional center and radius,
	/// and an optional circle flag; any member may be null.
	/// </summary>
	public class SetupSegment : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.SetupSegment>
	{
		public ModelSetupHistory.V1_0R34.Setup.SetupPoint FirstPoint;
		public ModelSetupHistory.V1_0R34.Setup.SetupPoint SecondPoint;
		public ModelSetupHistory.V1_0R34.Setup.SetupPoint Center;
		public System.Nullable<double> Radius;
		public System.Nullable<bool> IsCircle;
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.SetupSegment other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (other.GetType() != GetType())
				return false;
			// These paired checks reject any member that is null on one side and set on the other.
			// For example, one segment with a Center and one without returns false at the Center
			// check.
			if (FirstPoint == null && other.FirstPoint != null)
				return false;
			if (other.FirstPoint == null && FirstPoint != null)
				return false;
			if (SecondPoint == null && other.SecondPoint != null)
				return false;
			if (other.SecondPoint == null && SecondPoint != null)
				return false;
			if (Center == null && other.Center != null)
				return false;
			if (other.Center == null && Center != null)
				return false;
			if (!Radius.HasValue && other.Radius.HasValue)
				return false;
			if (!other.Radius.HasValue && Radius.HasValue)
				return false;
			if (!IsCircle.HasValue && other.IsCircle.HasValue)
				return false;
			if (!other.IsCircle.HasValue && IsCircle.HasValue)
				return false;
			// Once the presence checks pass, a null member here means it is null on both sides, so
			// the short-circuit treats it as equal and skips the call that would dereference it.
			return (FirstPoint == null || FirstPoint.Equals(other.FirstPoint))
				&& (SecondPoint == null || SecondPoint.Equals(other.SecondPoint))
				&& (Center == null || Center.Equals(other.Center))
				&& (!Radius.HasValue || BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Radius, other.Radius))
				&& IsCircle == other.IsCircle;
		}
	}
	/// <summary>
	/// Custom weld overlay geometry: an ordered list of segments, its width and thickness, and the
	/// vectors and scalars that place it.
	/// </summary>
	public class CustomWeldOverlaySetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.CustomWeldOverlaySetup>
	{
		public ModelSetupHistory.V1_0R34.Setup.SetupSegment[] Segments;
		public double Width;
		public double Thickness;
		public ModelSetupHistory.V1_0R34.Setup.SetupVector LocalScale;
		public ModelSetupHistory.V1_0R34.Setup.SetupVector LocalTranslation;
		public ModelSetupHistory.V1_0R34.Setup.SetupVector Translation;
		public double Scale;
		public double Rotation;
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.CustomWeldOverlaySetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// Scalars compare with the library's default tolerance, and Segments compare in order
			// through SetupSegment.Equals. A null Segments array or vector matches only null.
			return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Width, other.Width)
				&& BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Thickness, other.Thickness)
				&& Utils.AreListEquals(Segments, other.Segments)
				&& (LocalScale == null ? other.LocalScale == null : LocalScale.Equals(other.LocalScale))
				&& (LocalTranslation == null ? other.LocalTranslation == null : LocalTranslation.Equals(other.LocalTranslation))
				&& (Translation == null ? other.Translation == null : Translation.Equals(other.Translation))
				&& BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Scale, other.Scale)
				&& BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Rotation, other.Rotation);
		}
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != GetType())
				return false;
			return Equals((ModelSetupHistory.V1_0R34.Setup.CustomWeldOverlaySetup)obj);
		}
		public override int GetHashCode()
		{
			// The other members are compared with a tolerance, so only the segment count is hashed.
			return Segments != null ? Segments.Length : 0;
		}
		/// <summary>
		/// Deep copy: the segment array and each vector are rebuilt through the private helpers
		/// below, so the clone shares no mutable point, vector or segment with the original; null
		/// members and null array elements stay null.
		/// </summary>
		public ModelSetupHistory.V1_0R34.Setup.CustomWeldOverlaySetup Clone()
		{
			return new ModelSetupHistory.V1_0R34.Setup.CustomWeldOverlaySetup
			{
				Width = Width,
				Thickness = Thickness,
				Segments = Segments == null ? null : System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Segments, CopySegment)),
				LocalScale = CopyVector(LocalScale),
				LocalTranslation = CopyVector(LocalTranslation),
				Translation = CopyVector(Translation),
				Rotation = Rotation,
				Scale = Scale
			};
		}
		/// <summary>
		/// Copies a point field by field, returning null for a null point.
		/// </summary>
		private static ModelSetupHistory.V1_0R34.Setup.SetupPoint CopyPoint(ModelSetupHistory.V1_0R34.Setup.SetupPoint p)
		{
			return p == null ? null : new ModelSetupHistory.V1_0R34.Setup.SetupPoint { X = p.X, Y = p.Y };
		}
		private static ModelSetupHistory.V1_0R34.Setup.SetupVector CopyVector(ModelSetupHistory.V1_0R34.Setup.SetupVector v)
		{
			return v == null ? null : new ModelSetupHistory.V1_0R34.Setup.SetupVector { X = v.X, Y = v.Y, Z = v.Z };
		}
		/// <summary>
		/// Rebuilds a segment with new point instances; the nullable Radius and IsCircle are value
		/// types, so assigning them copies them.
		/// </summary>
		private static ModelSetupHistory.V1_0R34.Setup.SetupSegment CopySegment(ModelSetupHistory.V1_0R34.Setup.SetupSegment s)
		{
			return s == null ? null : new ModelSetupHistory.V1_0R34.Setup.SetupSegment
			{
				FirstPoint = CopyPoint(s.FirstPoint),
				SecondPoint = CopyPoint(s.SecondPoint),
				Center = CopyPoint(s.Center),
				Radius = s.Radius,
				IsCircle = s.IsCircle
			};
		}
	}
	/// <summary>
	/// Top-level device record; Equals checks each part in declaration order and returns at the
	/// first mismatch.
	/// </summary>
	public class DeviceSetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.DeviceSetup>, System.ICloneable
	{
		public ModelSetupHistory.V1_0R34.Setup.HardwareInformationSetup HardwareInformation = new ModelSetupHistory.V1_0R34.Setup.HardwareInformationSetup();
		public ModelSetupHistory.V1_0R34.Setup.GroupsSetup GroupSetups = new ModelSetupHistory.V1_0R34.Setup.GroupsSetup();
		public System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.AlarmSetup> Alarms = new System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.AlarmSetup>();
		public System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.DigitalInputSetup> DigitalInputs = new System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.DigitalInputSetup>();
		public ModelSetupHistory.V1_0R34.Setup.ConventionalTechnologySetup ConventionalTechnologySetup = new ModelSetupHistory.V1_0R34.Setup.ConventionalTechnologySetup();
		public ModelSetupHistory.V1_0R34.Setup.PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new ModelSetupHistory.V1_0R34.Setup.PhasedArrayTechnologySetup();
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.DeviceSetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// object.Equals tolerates null hardware information on either side, unlike the direct
			// Equals calls below, which throw NullReferenceException if this instance's member is
			// null.
			if (!object.Equals(HardwareInformation, other.HardwareInformation))
				return false;
			if (!GroupSetups.Equals(other.GroupSetups))
				return false;
			// Alarms and digital inputs must match pairwise in list order, using each element's
			// own Equals.
			if (!System.Linq.Enumerable.SequenceEqual(Alarms, other.Alarms))
				return false;
			if (!System.Linq.Enumerable.SequenceEqual(DigitalInputs, other.DigitalInputs))
				return false;
			if (!ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup))
				return false;
			if (!PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup))
				return false;
			return true;
		}
		public override bool Equals(object other) { return Equals(other as ModelSetupHistory.V1_0R34.Setup.DeviceSetup); }
		/// <summary>
		/// A constant hash keeps it consistent with Equals, which reaches into lists and members
		/// that have constant or tolerant hashes of their own.
		/// </summary>
		public override int GetHashCode() { return 0; }
		/// <summary>
		/// Clones each part and then verifies the result, so a Clone that drops or alters a value
		/// that Equals compares surfaces here as an exception rather than as a silently different
		/// copy.
		/// </summary>
		public ModelSetupHistory.V1_0R34.Setup.DeviceSetup DirectClone()
		{
			var clone = new ModelSetupHistory.V1_0R34.Setup.DeviceSetup
			{
				HardwareInformation = HardwareInformation?.Clone(),
				GroupSetups = GroupSetups.Clone(),
				Alarms = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(Alarms, item => item.Clone())),
				DigitalInputs = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(DigitalInputs, item => item.Clone())),
				ConventionalTechnologySetup = ConventionalTechnologySetup.Clone(),
				PhasedArrayTechnologySetup = PhasedArrayTechnologySetup.Clone()
			};
			// Resolves to the typed Equals, so the check covers every part compared there.
			if (!Equals(clone))
				throw new System.InvalidOperationException("Cloned setup is not equal to original.");
			return clone;
		}
		/// <summary>
		/// Satisfies ICloneable by returning the same verified deep copy, typed as object.
		/// </summary>
		public object Clone() { return DirectClone(); }
	}
	/// <summary>
	/// Binds a digital input to a command and an enabled flag.
	/// </summary>
	public class DigitalInputSetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.DigitalInputSetup>
	{
		public uint ID;
		public ModelSetupHistory.V1_0R34.Setup.Enums.DigitalInputCommand InputCommand;
		public bool IsEnabled;
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.DigitalInputSetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return ID == other.ID
				&& InputCommand == other.InputCommand
				&& IsEnabled == other.IsEnabled;
		}
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != GetType())
				return false;
			return Equals((ModelSetupHistory.V1_0R34.Setup.DigitalInputSetup)obj);
		}
		public override int GetHashCode()
		{
			// The uint ID is cast to int, so IDs above int.MaxValue wrap to negative values
			// without error. Example: ID 3, InputCommand with value 1, IsEnabled true gives
			// ((3*397)^1)*397^1 = 1190*397^1 = 472431.
			return ((int)ID * 397 ^ (int)InputCommand) * 397 ^ IsEnabled.GetHashCode();
		}
		public ModelSetupHistory.V1_0R34.Setup.DigitalInputSetup Clone()
		{
			return new ModelSetupHistory.V1_0R34.Setup.DigitalInputSetup
			{
				ID = ID,
				InputCommand = InputCommand,
				IsEnabled = IsEnabled
			};
		}
	}
	/// <summary>
	/// Holds only the chosen encoder preset; it overrides neither Equals(object) nor GetHashCode,
	/// so those use reference identity.
	/// </summary>
	public class EncoderPresetSetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.EncoderPresetSetup>
	{
		public ModelSetupHistory.V1_0R34.Setup.Enums.EncoderPresetId PresetId;
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.EncoderPresetSetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (PresetId != other.PresetId)
				return false;
			return true;
		}
		/// <summary>
		/// Internal, so only this assembly can clone it directly.
		/// </summary>
		internal ModelSetupHistory.V1_0R34.Setup.EncoderPresetSetup Clone()
		{
			return new ModelSetupHistory.V1_0R34.Setup.EncoderPresetSetup { PresetId = PresetId };
		}
	}
	/// <summary>
	/// Checksum and ordered traceability key/value items for a file; it has no Clone and no hash
	/// override.
	/// </summary>
	public class FileTraceabilitySetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.FileTraceabilitySetup>
	{
		public string Checksum;
		/// <summary>
		/// With XmlSerializer, each list entry is written as an element named TraceItem.
		/// </summary>
		[System.Xml.Serialization.XmlArrayItemAttribute("TraceItem")]
		public System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.KeyValuePairWrapper> TraceabilityParams;
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.FileTraceabilitySetup other)
		{
			if (other == null)
				return false;
			// Checksum uses ordinal string equality. The parameter lists match if they are the
			// same reference, which includes both being null, or if both are non-null and hold
			// equal Key/Value pairs in the same order; the anonymous projection compares Key and
			// Value with their default equality. A null list never equals an empty one.
			return Checksum == other.Checksum &&
				(ReferenceEquals(TraceabilityParams, other.TraceabilityParams) ||
				 (TraceabilityParams != null && other.TraceabilityParams != null &&
				  System.Linq.Enumerable.SequenceEqual(
				      System.Linq.Enumerable.Select(TraceabilityParams, item => new { item.Key, item.Value }),
				      System.Linq.Enumerable.Select(other.TraceabilityParams, item => new { item.Key, item.Value }))));
		}
	}
	/// <summary>
	/// Formation parameters: two distances compared within ModelSetup.DoublePrecision, and a custom
	/// law file name compared exactly.
	/// </summary>
	public sealed class FormationSetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.FormationSetup>
	{
		public double TofdTargetEntryPointDistance;
		public double TofdTargetBackwallDistance;
		public string CustomFormationLawFileName = "";
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.FormationSetup other)
		{
			if (other == null)
				return false;
			// Unlike the two-argument calls elsewhere, these pass the model-wide DoublePrecision
			// tolerance.
			return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision)
				&& BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision)
				&& CustomFormationLawFileName == other.CustomFormationLawFileName;
		}
		public override bool Equals(object other) { return Equals(other as ModelSetupHistory.V1_0R34.Setup.FormationSetup); }
		// The distances are compared approximately, so only the file name feeds the hash.
		public override int GetHashCode() { return CustomFormationLawFileName == null ? 0 : CustomFormationLawFileName.GetHashCode(); }
		public ModelSetupHistory.V1_0R34.Setup.FormationSetup Clone()
		{
			return new ModelSetupHistory.V1_0R34.Setup.FormationSetup
			{
				TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
				TofdTargetBackwallDistance = TofdTargetBackwallDistance,
				CustomFormationLawFileName = CustomFormationLawFileName
			};
		}
	}
	/// <summary>
	/// Display preferences plus the save timestamp, notes, header and palettes.
	/// </summary>
	public class GeneralDisplaySetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.GeneralDisplaySetup>
	{
		public ModelSetupHistory.V1_0R34.Setup.Enums.LayoutType CurrentLayout;
		public ModelSetupHistory.V1_0R34.Setup.Enums.LayoutGroupMode LayoutGroupMode;
		public ModelSetupHistory.V1_0R34.Setup.Enums.LayoutScreenMode LayoutScreenMode;
		public bool ShowIndicationTable;
		public ModelSetupHistory.V1_0R34.Setup.Enums.ThemeType Theme;
		public bool ShowHelpInWizard;
		public double PercentageMode;
		public bool ShowWeld;
		public bool ShowLegs;
		public bool ShowMultipleLegs;
		public bool IsCScanReversed;
		public System.DateTime SaveDateTime;
		public string Notes;
		public string Header;
		public ModelSetupHistory.V1_0R34.Setup.PalettesSetup PalettesSetup = new ModelSetupHistory.V1_0R34.Setup.PalettesSetup();
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.GeneralDisplaySetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// Strict equality: the save timestamp must match as well as everything
			// EqualsWithExclusions checks. DateTime equality compares ticks only, so values
			// differing only in Kind count as equal.
			return SaveDateTime == other.SaveDateTime && EqualsWithExclusions(other);
		}
		/// <summary>
		/// Compares every field except SaveDateTime, so two saves of the same display settings at
		/// different times are equal here while Equals says they differ. PalettesSetup.Equals is
		/// called directly and throws if this instance's PalettesSetup is null.
		/// </summary>
		public bool EqualsWithExclusions(ModelSetupHistory.V1_0R34.Setup.GeneralDisplaySetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return CurrentLayout == other.CurrentLayout
				&& LayoutGroupMode == other.LayoutGroupMode
				&& LayoutScreenMode == other.LayoutScreenMode
				&& ShowIndicationTable == other.ShowIndicationTable
				&& Theme == other.Theme
				&& ShowHelpInWizard == other.ShowHelpInWizard
				&& BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision)
				&& ShowWeld == other.ShowWeld
				&& ShowLegs == other.ShowLegs
				&& ShowMultipleLegs == other.ShowMultipleLegs
				&& IsCScanReversed == other.IsCScanReversed
				&& Notes == other.Notes
				&& Header == other.Header
				&& PalettesSetup.Equals(other.PalettesSetup);
		}
		public override bool Equals(object other) { return Equals(other as ModelSetupHistory.V1_0R34.Setup.GeneralDisplaySetup); }
		public override int GetHashCode() { return 0; }
		/// <summary>
		/// Copies every field compared by Equals, with a new PalettesSetup instance; strings are
		/// immutable, so sharing them is harmless.
		/// </summary>
		public ModelSetupHistory.V1_0R34.Setup.GeneralDisplaySetup Clone()
		{
			return new ModelSetupHistory.V1_0R34.Setup.GeneralDisplaySetup
			{
				CurrentLayout = CurrentLayout,
				LayoutGroupMode = LayoutGroupMode,
				LayoutScreenMode = LayoutScreenMode,
				ShowIndicationTable = ShowIndicationTable,
				Theme = Theme,
				ShowHelpInWizard = ShowHelpInWizard,
				PercentageMode = PercentageMode,
				ShowWeld = ShowWeld,
				ShowLegs = ShowLegs,
				ShowMultipleLegs = ShowMultipleLegs,
				IsCScanReversed = IsCScanReversed,
				SaveDateTime = SaveDateTime,
				Notes = Notes,
				Header = Header,
				PalettesSetup = PalettesSetup.Clone()
			};
		}
	}
	/// <summary>
	/// A latitude/longitude pair compared within 1e-06 on each axis; it has no Clone.
	/// </summary>
	public class GeoCoordinateSetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.GeoCoordinateSetup>
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.GeoCoordinateSetup other)
		{
			if (other == null)
				return false;
			return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Latitude, other.Latitude, 1e-06)
				&& BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Longitude, other.Longitude, 1e-06);
		}
		public override bool Equals(object other) { return Equals(other as ModelSetupHistory.V1_0R34.Setup.GeoCoordinateSetup); }
		public override int GetHashCode() { return Latitude.GetHashCode() * 397 ^ Longitude.GetHashCode(); }
	}
	/// <summary>
	/// The positions of a group, compared without regard to list order.
	/// </summary>
	public class GroupPositionSetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.GroupPositionSetup>
	{
		public System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.PositionSetup> Positions = new System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.PositionSetup>();
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.GroupPositionSetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(other, this))
				return true;
			// Both lists are sorted by Type and then ReferenceAxisType before the pairwise
			// comparison. For example, [A (Type 2), B (Type 1)] and [B, A] both sort to [B, A] and
			// compare equal. OrderBy is stable, so entries sharing both keys must still appear in
			// the same relative order.
			var ownPositions = System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderBy(Positions, p => p.Type), p => p.ReferenceAxisType);
			var otherPositions = System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderBy(other.Positions, p => p.Type), p => p.ReferenceAxisType);
			return System.Linq.Enumerable.SequenceEqual(ownPositions, otherPositions);
		}
		public override bool Equals(object other) { return Equals(other as ModelSetupHistory.V1_0R34.Setup.GroupPositionSetup); }
		public override int GetHashCode() { return 0; }
		/// <summary>
		/// Deep copy through each position's Clone; a null Positions list throws in the loop.
		/// </summary>
		public ModelSetupHistory.V1_0R34.Setup.GroupPositionSetup Clone()
		{
			var positions = new System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.PositionSetup>();
			foreach (var position in Positions)
				positions.Add(position.Clone());
			return new ModelSetupHistory.V1_0R34.Setup.GroupPositionSetup { Positions = positions };
		}
	}
	/// <summary>
	/// Settings for one group: identification, units and corrections, gate and context selection,
	/// the nested reading, thickness, position and formation setups, and its C-scan sources and
	/// palette zooms.
	/// </summary>
	public class GroupSetup : System.IEquatable<ModelSetupHistory.V1_0R34.Setup.GroupSetup>
	{
		public uint ID;
		public ModelSetupHistory.V1_0R34.Setup.Enums.UltrasoundCorrectionType UltrasoundCorrectionType;
		public ModelSetupHistory.V1_0R34.Setup.Enums.UltrasoundUnitType UltrasoundUnitType;
		public string UserName;
		public string AutoName;
		public bool TimeCorrectedGainIsModificationByContext;
		public ModelSetupHistory.V1_0R34.Setup.Enums.DataSourceType DataSource;
		public bool GatesByContext;
		public uint CurrentGateID;
		public ModelSetupHistory.V1_0R34.Setup.ReadingSetup ReadingSetup;
		public ModelSetupHistory.V1_0R34.Setup.ThicknessSettingsSetup ThicknessSettings;
		public System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.CScanSourceSetup> CScanSources;
		public ModelSetupHistory.V1_0R34.Setup.GroupPositionSetup GroupPositions;
		public int CurrentContextID;
		public ModelSetupHistory.V1_0R34.Setup.FormationSetup FormationSetup;
		public System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.PaletteZoomSetup> PaletteZoomSetups = new System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.PaletteZoomSetup>();
		public bool Equals(ModelSetupHistory.V1_0R34.Setup.GroupSetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// The nested single setups go through object.Equals, so two nulls match. Palette zooms
			// are sorted by PaletteType on both sides first, which makes their list order
			// irrelevant; SequenceEqual throws if either list is null.
			return ID == other.ID
				&& UltrasoundCorrectionType == other.UltrasoundCorrectionType
				&& UltrasoundUnitType == other.UltrasoundUnitType
				&& UserName == other.UserName
				&& AutoName == other.AutoName
				&& TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext
				&& DataSource == other.DataSource
				&& GatesByContext == other.GatesByContext
				&& CurrentGateID == other.CurrentGateID
				&& object.Equals(ReadingSetup, other.ReadingSetup)
				&& object.Equals(ThicknessSettings, other.ThicknessSettings)
				&& ModelSetupHistory.V1_0R34.Setup.Utils.AreListEquals(CScanSources, other.CScanSources)
				&& object.Equals(GroupPositions, other.GroupPositions)
				&& CurrentContextID == other.CurrentContextID
				&& object.Equals(FormationSetup, other.FormationSetup)
				&& System.Linq.Enumerable.SequenceEqual(
					System.Linq.Enumerable.OrderBy(PaletteZoomSetups, s => s.PaletteType),
					System.Linq.Enumerable.OrderBy(other.PaletteZoomSetups, s => s.PaletteType));
		}
		public override bool Equals(object other) { return Equals(other as ModelSetupHistory.V1_0R34.Setup.GroupSetup); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public ModelSetupHistory.V1_0R34.Setup.GroupSetup Clone()
		{
			// Null PaletteZoomSetups throws here, while CScanSources and the single sub-setups
			// below are copied as null when null.
			var cScanSources = CScanSources == null ? null : new System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.CScanSourceSetup>();
			foreach (var source in CScanSources ?? System.Linq.Enumerable.Empty<ModelSetupHistory.V1_0R34.Setup.CScanSourceSetup>())
				cScanSources.Add(source.Clone());
			var paletteZoomSetups = new System.Collections.Generic.List<ModelSetupHistory.V1_0R34.Setup.PaletteZoomSetup>();
			foreach (var paletteZoom in PaletteZoomSetups)
				paletteZoomSetups.Add(paletteZoom.Clone());
			// Nested setups are cloned through the null-conditional operator, so null members
			// remain null in the copy.
			return new ModelSetupHistory.V1_0R34.Setup.GroupSetup
			{
				ID = ID,
				UltrasoundCorrectionType = UltrasoundCorrectionType,
				UltrasoundUnitType = UltrasoundUnitType,
				UserName = UserName,
				AutoName = AutoName,
				TimeCorrectedGainIsModificationByContext = TimeCorrectedGainIsModificationByContext,
				DataSource = DataSource,
				GatesByContext = GatesByContext,
				CurrentGateID = CurrentGateID,
				ReadingSetup = ReadingSetup?.Clone(),
				ThicknessSettings = ThicknessSettings?.Clone(),
				CScanSources = cScanSources,
				GroupPositions = GroupPositions?.Clone(),
				CurrentContextID = CurrentContextID,
				FormationSetup = FormationSetup?.Clone(),
				PaletteZoomSetups = paletteZoomSetups
			};
		}
	}
}
