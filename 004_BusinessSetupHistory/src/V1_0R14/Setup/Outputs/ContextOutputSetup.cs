using System;
using System.Collections.Generic;
using System.Linq;
using Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R14.Setup.Outputs
{
  /// <summary>
  /// Class that defines the context output
  /// </summary>
  public class ContextOutputSetup : IEquatable<ContextOutputSetup>
  {
    #region Public Members

    /// <summary>
    /// Context Id
    /// </summary>
    public uint ID;

    /// <summary>
    /// Requested AScanStart
    /// </summary>
    public double RequestedAScanStart;

    /// <summary>
    /// Requested AScanRange
    /// </summary>
    public double RequestedAScanRange;

    /// <summary>
    /// Programmed AScanStart
    /// </summary>
    public double ProgrammedAScanStart;

    /// <summary>
    /// Programmed AScanRange
    /// </summary>
    public double ProgrammedAScanRange;

    /// <summary>
    /// Context beam delay
    /// </summary>
    public double BeamDelay;

    /// <summary>
    /// Gate Setup list
    /// </summary>
    public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
    
    /// <summary>
    /// Emitter Element setup list
    /// </summary>
    public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
    
    /// <summary>
    /// Receiver Element setup list
    /// </summary>
    public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

    #endregion

    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public ContextOutputSetup()
    {
      RequestedAScanStart = 0;
      RequestedAScanRange = 3200;
      BeamDelay = 0;
      ProgrammedAScanStart = 0;
      // Must come after RequestedAScanRange is assigned, so that the programmed range starts equal
      // to the requested one (3200).
      ProgrammedAScanRange = RequestedAScanRange;
    }

    /// <summary>
    /// Constructor that copy another object instance into a new one
    /// </summary>
    /// <param name="other"></param>
    public ContextOutputSetup(ContextOutputSetup other)
    {
      RequestedAScanStart = other.RequestedAScanStart;
      RequestedAScanRange = other.RequestedAScanRange;
      ProgrammedAScanStart = other.ProgrammedAScanStart;
      ProgrammedAScanRange = other.ProgrammedAScanRange;
      BeamDelay = other.BeamDelay;
      foreach (GateOutputSetup gate in other.GateOutputSetups)
      {
        GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
        gateCopy.ID = gate.ID;
        GateOutputSetups.Add(gateCopy);
      }
      EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
      ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
    }

    #endregion

    #region Protected accessors

    /// <summary>
    /// Creates a new gate setup
    /// </summary>
    protected virtual GateOutputSetup NewGateOutputSetup()
    {
      // Overridable so that derived contexts can supply their own gate type to AddDefaultGate and
      // AddCopyOf.
      return new GateOutputSetup();
    }

    /// <summary>
    /// Creates a new gate setup object from another instance
    /// </summary>
    protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source)
    {
      return new GateOutputSetup(source);
    }

    #endregion

    #region Public accessors

    /// <summary>
    /// Add a gate setup with default settings
    /// </summary>
    public void AddDefaultGate()
    {
      var setup = NewGateOutputSetup();
      var last = GateOutputSetups.LastOrDefault();
      // The new ID is the last gate's ID plus one. With gates 0 and 2 the next is 3, and an empty
      // list gives 0.
      setup.ID = (last == null)? 0 : last.ID + 1;
      GateOutputSetups.Add(setup);
    }

    /// <summary>
    /// Adds a copy of another gate setup to the gate setup list
    /// </summary>
    /// <param name="gateSetup"></param>
    public void AddCopyOf(GateOutputSetup gateSetup)
    {
      var copyOfSetup = CreateCopyGateOutputSetup(gateSetup);
      var last = GateOutputSetups.LastOrDefault();
      // The copy constructor leaves ID at 0, so the new ID is set here from the last gate.
      copyOfSetup.ID = (last == null) ? 0 : last.ID + 1;
      GateOutputSetups.Add(copyOfSetup);
    }
    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Compares 2 context output setup instances
    /// </summary>
    public bool Equals(ContextOutputSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Gates, emitters and receivers must each match in count and in order.
      if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
        return false;

      if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
        return false;

      if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
        return false;

      if (ID != other.ID)
        return false;

      // Scan start, scan range and beam delay values are compared within the helper's tolerance.
      if (!Math.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart))
        return false;

      if (!Math.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange))
        return false;

      if (!Math.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart))
        return false;

      if (!Math.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange))
        return false;

      return Math.AreApproximatelyEqual(BeamDelay, other.BeamDelay);
    }

    /// <summary>
    /// Object equality
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type becomes null after the cast and yields false.
      return Equals(other as ContextOutputSetup);
    }

    /// <summary>
    /// GetHashCode implmentation
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
