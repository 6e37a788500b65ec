/*
 * Presents a phased-array connector to the connector interface with no device behind it. It
 * answers with the fixed id and capability record given at construction and reports no adapter,
 * probe or connectable type attached. Its signalers accept subscriptions but never call them back.
 * Its pulse safety object only stores the behavior set on it.
 */
using Minoza.BusinessCore.Capabilities;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Programming.Offline;

using Minoza.BusinessCore.Capabilities;
using Minoza.Model.UltrasoundTechnology;
using HALServiceGatewayBridge;
using System;

internal class HALPhasedArrayConnectorMock : IPhasedArrayConnector
{
   private readonly ushort _id;
   private readonly IPhasedArrayConnectorCapability _caps;

   public HALPhasedArrayConnectorMock(ushort id, PhasedArrayConnectorCapabilities caps)
   {
      _id = id;
      // The record is wrapped once here, so every GetCapability call returns the same adapter
      // object.
      _caps = new PhasedArrayConnectorCapabilityAdapter(caps);
   }

   public ushort GetId()
   {
      return _id;
   }

   public IPhasedArrayConnectorCapability GetCapability()
   {
      return _caps;
   }

   public IAdapter? GetConnectedAdapter()
   {
      return null;
   }

   public ConnectableType? GetConnectedConnectableType()
   {
      return null;
   }

   public IProbe? GetConnectedProbe()
   {
      return null;
   }

   public IConnectorSignaler GetSignaler()
   {
      // A new signaler is built on each call. Its subscribe and unsubscribe do nothing, so connect
      // and disconnect callbacks never run.
      return new ConnectorSignalerMock();
   }

    public IPulseSafety GetPulseSafety()
    {
       // Each call returns a new object that starts at AlwaysPermitted. A behavior set through one
       // returned object is not seen through a later GetPulseSafety call.
       return new PulseSafetyMock();
    }
   
   private class SignalerMock : ISignaler
   {
      public void Dispose()
      {
         
      }
      public void Subscribe(Action callback)
      {
         
      }

      public void Unsubscribe(Action callback)
      {

      }
      
   }
   
   private class ConnectorSignalerMock : IConnectorSignaler
   {
      public ISignaler GetSignalerOnConnect()
      {
         return new SignalerMock();
      }

      public ISignaler GetSignalerOnDisconnect()
      {
         return new SignalerMock();
      }
   }
   
   private class PulseSafetyMock : IPulseSafety
   {
      public void SetBehavior(PulseBehavior pulseBehavior)
      {
         _behavior = pulseBehavior;
      }

      public PulseBehavior GetBehavior()
      {
         return _behavior;
      }

      private PulseBehavior _behavior = PulseBehavior.AlwaysPermitted;
   }
   
   private class PhasedArrayConnectorCapabilityAdapter : IPhasedArrayConnectorCapability
   {
      public PhasedArrayConnectorCapabilityAdapter(PhasedArrayConnectorCapabilities caps)
      {
         _caps = caps;
      }

      public uint ChannelQuantity()
      {
         return (uint)_caps.ChannelQuantity;
      }

      public uint ElementQuantity()
      {
         return (uint)_caps.ElementQuantity;
      }

      public PhasedArrayConnectorMode Mode()
      {
         // Only PulseEcho maps to ConventionalAndPhasedArray, and every other mode maps to
         // ConventionalOnly. GetMode repeats this rule, so change both together.
         return _caps.Mode == TransceiverMode.PulseEcho ? PhasedArrayConnectorMode.ConventionalAndPhasedArray : PhasedArrayConnectorMode.ConventionalOnly;
      }

      /// <summary>
      /// These int-returning getters read the same record as ChannelQuantity and ElementQuantity,
      /// without the uint cast.
      /// </summary>
      public int GetElementQuantity()
      {
         return _caps.ElementQuantity;
      }

      public PhasedArrayConnectorMode GetMode()
      {
         return _caps.Mode == TransceiverMode.PulseEcho ? PhasedArrayConnectorMode.ConventionalAndPhasedArray : PhasedArrayConnectorMode.ConventionalOnly;
      }

      public int GetChannelQuantity()
      {
         return _caps.ChannelQuantity;
      }

      private readonly PhasedArrayConnectorCapabilities _caps;
   }
}
