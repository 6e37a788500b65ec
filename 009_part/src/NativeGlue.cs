/*
 * Thin unsafe forwarding layer over native setup, descriptor, buffer, matrix and kernel
 * structures, where almost every method either returns its pointer argument unchanged or
 * reinterprets it as another struct type at the same address before handing it to a helper.
 * Construction requests travel from the Construct* wrappers through identity Pass*Value calls into
 * the *IntoAllocator methods, which hand allocator, slot and value to short-named routines.
 * Assignment requests travel from AssignOneThenVariadic* through Assign*From, which forwards
 * target and source, then a second routine runs on the same target. Matrix copies run a shape step
 * that does nothing before the element copy, and kernel teardown walks a fixed chain of phases
 * numbered 0 to 4. No state is held in this class; every effect lands in the memory the caller's
 * pointers refer to.
 */
using std;
using Minoza.Ultrasound;
using Minoza.Ultrasound.Data;
using Eigen;
using Eigen.@internal;
using System.Runtime.CompilerServices;

internal partial class NativeGlue
{
    /// <summary>
    /// Identity pass-through: the pointer is returned without being dereferenced, so a null pointer
    /// comes back as null and no ownership changes hands.
    /// </summary>
    internal static unsafe Element* PassElementPointer(Element* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Each Pass*Pointer method below follows the same rule: it returns _Arg untouched, so the
    /// callers' casts and forwarding decide how the memory is treated.
    /// </summary>
    internal static unsafe Position* PassPositionPointer(Position* _Arg)
    {
        return _Arg;
    }

    internal static unsafe TFMDescriptor* PassTfmDescriptorPointer(TFMDescriptor* _Arg)
    {
        return _Arg;
    }

    internal static unsafe DataBuffer* PassBufferPointer(DataBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe CscanDescriptor* PassCscanDescriptorPointer(CscanDescriptor* _Arg)
    {
        return _Arg;
    }

    internal static unsafe AscanDescriptor* PassAscanDescriptorPointer(AscanDescriptor* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Palette* PassPalettePointer(Palette* _Arg)
    {
        return _Arg;
    }

    internal static unsafe GroupSetup* PassGroupSetupPointer(GroupSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ByteStream* PassStreamPointer(ByteStream* _Arg)
    {
        return _Arg;
    }

    internal static unsafe StreamIterator* PassIteratorPointer(StreamIterator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe FMCSettingSetup* PassFmcSettingPointer(FMCSettingSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe TFMContextGroupSetup* PassTfmGroupSetupPointer(TFMContextGroupSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ContextGroupSetup* PassContextGroupSetupPointer(ContextGroupSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe SoundVelocitySetup* PassSoundVelocityPointer(SoundVelocitySetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe TFMContextSetup* PassTfmContextSetupPointer(TFMContextSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ContextSetup* PassContextSetupPointer(ContextSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ElementOutputSetup* PassElementOutputPointer(ElementOutputSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe GateSetup* PassGateSetupPointer(GateSetup* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Empty body: nothing is written to buffer and count is ignored, so a call with any count,
    /// including zero or a null chars pointer, has no effect.
    /// </summary>
    internal static unsafe void CopyCharsNoOp(CharBuffer* buffer, char* chars, uint count)
    {
    }

    /// <summary>
    /// Returns target untouched; the tag argument only selects this overload and its value is never
    /// read.
    /// </summary>
    internal static unsafe ExactArgsTag* ForwardExactArgs(ExactArgsTag* target, _Exact_args_t tag)
    {
        return target;
    }

    /// <summary>
    /// Writes one double, read through the pointer that lif returns for _Arg, into the first 8
    /// bytes of target, then returns target so calls can be chained. target must point to at least
    /// 8 writable bytes.
    /// </summary>
    internal static unsafe DoubleHolder* StoreDoubleValue(DoubleHolder* target, double* _Arg)
    {
        DoubleHolder* argument = target;
        *(double*)argument = *lif(_Arg);
        return argument;
    }

    /// <summary>
    /// The (void*) cast reinterprets the allocator reference as an ElementAllocator at the same
    /// address without converting any data, so both types must share a layout. The value goes
    /// through the identity PassElementValue and the work is done by ConstructElementIntoAllocator,
    /// which calls ndx.
    /// </summary>
    internal static unsafe void ConstructElement(ElementAllocatorRef* allocator, Element* _Ptr, Element* value)
    {
        ConstructElementIntoAllocator((ElementAllocator*)(void*)allocator, _Ptr, PassElementValue(value));
    }

    /// <summary>
    /// Same path as ConstructElement: same-address reinterpretation of the allocator, identity pass
    /// of the value, then ConstructPositionIntoAllocator forwards to ndy.
    /// </summary>
    internal static unsafe void ConstructPosition(PositionBuffer* allocator, Position* _Ptr, Position* value)
    {
        ConstructPositionIntoAllocator((PositionAllocator*)(void*)allocator, _Ptr, PassPositionValue(value));
    }

    internal static unsafe void ConstructTfmDescriptor(TfmDescriptorBuffer* allocator, TFMDescriptor* _Ptr, TFMDescriptor* value)
    {
        ConstructTfmDescriptorIntoAllocator((TfmDescriptorAllocator*)(void*)allocator, _Ptr, PassTfmDescriptorValue(value));
    }

    /// <summary>
    /// DataBuffer counterpart of the same pattern; the final call is nea with the reinterpreted
    /// allocator, the target slot _Ptr and the source value.
    /// </summary>
    internal static unsafe void ConstructBuffer(BufferRef* allocator, DataBuffer* _Ptr, DataBuffer* value)
    {
        ConstructBufferIntoAllocator((BufferAllocator*)(void*)allocator, _Ptr, PassBufferValue(value));
    }

    /// <summary>
    /// The allocator is typed as ValueBufferA here and is reinterpreted as CscanBuffer, the type
    /// ConstructCscanDescriptorIntoAllocator expects, before neb is reached.
    /// </summary>
    internal static unsafe void ConstructCscanDescriptor(ValueBufferA* allocator, CscanDescriptor* _Ptr, CscanDescriptor* value)
    {
        ConstructCscanDescriptorIntoAllocator((CscanBuffer*)(void*)allocator, _Ptr, PassCscanDescriptorValue(value));
    }

    internal static unsafe void ConstructAscanDescriptor(AscanBuffer* allocator, AscanDescriptor* _Ptr, AscanDescriptor* value)
    {
        ConstructAscanDescriptorIntoAllocator((AscanAllocator*)(void*)allocator, _Ptr, PassAscanDescriptorValue(value));
    }

    internal static unsafe void ConstructPalette(PaletteBuffer* allocator, Palette* _Ptr, Palette* value)
    {
        ConstructPaletteIntoAllocator((PaletteAllocator*)(void*)allocator, _Ptr, PassPaletteValue(value));
    }

    /// <summary>
    /// Each remaining Construct* wrapper keeps this order: cast allocator, pass value, forward to
    /// the matching *IntoAllocator method; none of them checks pointers for null.
    /// </summary>
    internal static unsafe void ConstructGroupSetup(GroupSetupBuffer* allocator, GroupSetup* _Ptr, GroupSetup* value)
    {
        ConstructGroupSetupIntoAllocator((GroupSetupAllocator*)(void*)allocator, _Ptr, PassGroupSetupValue(value));
    }

    internal static unsafe void ConstructFmcSetting(FmcSettingBuffer* allocator, FMCSettingSetup* _Ptr, FMCSettingSetup* value)
    {
        ConstructFmcSettingIntoAllocator((FmcSettingAllocator*)(void*)allocator, _Ptr, PassFmcSettingValue(value));
    }

    internal static unsafe void ConstructTfmGroupSetup(TfmGroupBuffer* allocator, TFMContextGroupSetup* _Ptr, TFMContextGroupSetup* value)
    {
        ConstructTfmGroupSetupIntoAllocator((TfmGroupAllocator*)(void*)allocator, _Ptr, PassTfmGroupSetupValue(value));
    }

    internal static unsafe void ConstructContextGroupSetup(ContextGroupBuffer* allocator, ContextGroupSetup* _Ptr, ContextGroupSetup* value)
    {
        ConstructContextGroupSetupIntoAllocator((ContextGroupAllocator*)(void*)allocator, _Ptr, PassContextGroupSetupValue(value));
    }

    internal static unsafe void ConstructSoundVelocity(SoundVelocityBuffer* allocator, SoundVelocitySetup* _Ptr, SoundVelocitySetup* value)
    {
        ConstructSoundVelocityIntoAllocator((SoundVelocityAllocator*)(void*)allocator, _Ptr, PassSoundVelocityValue(value));
    }

    internal static unsafe void ConstructTfmContext(TfmContextBuffer* allocator, TFMContextSetup* _Ptr, TFMContextSetup* value)
    {
        ConstructTfmContextSetupIntoAllocator((TfmContextAllocator*)(void*)allocator, _Ptr, PassTfmContextSetupValue(value));
    }

    internal static unsafe void ConstructContextSetup(ContextBuffer* allocator, ContextSetup* _Ptr, ContextSetup* value)
    {
        ConstructContextSetupIntoAllocator((ContextAllocator*)(void*)allocator, _Ptr, PassContextSetupValue(value));
    }

    internal static unsafe void ConstructElementOutput(ElementOutputBuffer* allocator, ElementOutputSetup* _Ptr, ElementOutputSetup* value)
    {
        ConstructElementOutputIntoAllocator((ElementOutputAllocator*)(void*)allocator, _Ptr, PassElementOutputValue(value));
    }

    internal static unsafe void ConstructGateSetup(GateBuffer* allocator, GateSetup* _Ptr, GateSetup* value)
    {
        ConstructGateSetupIntoAllocator((GateAllocator*)(void*)allocator, _Ptr, PassGateSetupValue(value));
    }

    /// <summary>
    /// Delegates to CopyMatrixWithFunction, which runs a shape step and then nbt with the same dst,
    /// src and func.
    /// </summary>
    internal static unsafe void CopyMatrixData(MatrixBase* dst, MatrixBase* src, MatrixFunctor* func)
    {
        CopyMatrixWithFunction(dst, src, func);
    }

    /// <summary>
    /// Returns tag unchanged; first and last mark a range of element pointers but are never read,
    /// so an empty range (first equal to last) gives the same result.
    /// </summary>
    internal static unsafe _Trivially_copyable_ptr_iterator_tag* PassPhasedArrayIteratorTag(_Trivially_copyable_ptr_iterator_tag* tag, PhasedArrayElementSetup** first, PhasedArrayElementSetup** last)
    {
        return tag;
    }

    internal static unsafe _Trivially_copyable_ptr_iterator_tag* PassInspectionEncoderIteratorTag(_Trivially_copyable_ptr_iterator_tag* tag, Minoza.InspectionEncoderSetup** first, Minoza.InspectionEncoderSetup** last)
    {
        return tag;
    }

    internal static unsafe _Trivially_copyable_ptr_iterator_tag* PassEncoderIteratorTag(_Trivially_copyable_ptr_iterator_tag* tag, Minoza.EncoderSetup** first, Minoza.EncoderSetup** last)
    {
        return tag;
    }

    internal static unsafe _Trivially_copyable_ptr_iterator_tag* PassProbePositioningIteratorTag(_Trivially_copyable_ptr_iterator_tag* tag, ProbePositioningSetup** first, ProbePositioningSetup** last)
    {
        return tag;
    }

    internal static unsafe _Trivially_copyable_ptr_iterator_tag* PassTimeGainIteratorTag(_Trivially_copyable_ptr_iterator_tag* tag, TimeCorrectedGainPointSetup** first, TimeCorrectedGainPointSetup** last)
    {
        return tag;
    }

    /// <summary>
    /// Identity pass used by AssignOneThenVariadicUf to hand _Val1 to AssignUfFrom without changing
    /// it.
    /// </summary>
    internal static unsafe ValueBufferA* PassUfValue(ValueBufferA* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Two steps on one target: AssignUfFrom first writes the source into target, viewed as
    /// ValueBufferA, and lnp then runs on that same address viewed as UfBase. Returning target lets
    /// callers chain; the tag value is unused. Swapping the steps would run lnp before the source
    /// has been assigned.
    /// </summary>
    internal static unsafe UfAssignResult* AssignOneThenVariadicUf(UfAssignResult* target, _One_then_variadic_args_t tag, ValueBufferA* _Val1)
    {
        UfAssignResult* result = target;
        // Forwards to lqz with both pointers reinterpreted as CscanBuffer, so the result and _Val1
        // must share that layout.
        AssignUfFrom((ValueBufferA*)(void*)result, PassUfValue(_Val1));
        lnp((UfBase*)(void*)result);
        return result;
    }

    internal static unsafe PjBuffer* PassPjValue(PjBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same two-step pattern as AssignOneThenVariadicUf: AssignPjFrom copies from _Val1, then loo
    /// is called on the result viewed as PjBase.
    /// </summary>
    internal static unsafe DataBlock32Of08* AssignOneThenVariadicPj(DataBlock32Of08* target, _One_then_variadic_args_t tag, PjBuffer* _Val1)
    {
        DataBlock32Of08* result = target;
        AssignPjFrom((PjBuffer*)(void*)result, PassPjValue(_Val1));
        loo((PjBase*)(void*)result);
        return result;
    }

    internal static unsafe SoundVelocityBuffer* PassUlValue(SoundVelocityBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// SoundVelocityBuffer variant: AssignUlFrom forwards to ltf, then lpu runs on the result
    /// viewed as UlBase.
    /// </summary>
    internal static unsafe UlAssignResult* AssignOneThenVariadicUl(UlAssignResult* target, _One_then_variadic_args_t tag, SoundVelocityBuffer* _Val1)
    {
        UlAssignResult* result = target;
        AssignUlFrom((SoundVelocityBuffer*)(void*)result, PassUlValue(_Val1));
        lpu((UlBase*)(void*)result);
        return result;
    }

    internal static unsafe uo* PassUoValue(uo* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Variant for uo values: AssignUoFrom is followed by lpw on the same address.
    /// </summary>
    internal static unsafe DataBlock32Of06* AssignOneThenVariadicUo(DataBlock32Of06* target, _One_then_variadic_args_t tag, uo* _Val1)
    {
        DataBlock32Of06* result = target;
        AssignUoFrom((uo*)(void*)result, PassUoValue(_Val1));
        lpw((UoBase*)(void*)result);
        return result;
    }

    internal static unsafe TfmContextBuffer* PassUrValue(TfmContextBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// TfmContextBuffer variant: AssignUrFrom forwards to lth, then lpy runs on the result.
    /// </summary>
    internal static unsafe DataBlock32Of02* AssignOneThenVariadicUr(DataBlock32Of02* target, _One_then_variadic_args_t tag, TfmContextBuffer* _Val1)
    {
        DataBlock32Of02* result = target;
        AssignUrFrom((TfmContextBuffer*)(void*)result, PassUrValue(_Val1));
        lpy((UrBase*)(void*)result);
        return result;
    }

    internal static unsafe uu* PassUuValue(uu* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Variant for uu values: AssignUuFrom is followed by lqa on the same address.
    /// </summary>
    internal static unsafe DataBlock32Of07* AssignOneThenVariadicUu(DataBlock32Of07* target, _One_then_variadic_args_t tag, uu* _Val1)
    {
        DataBlock32Of07* result = target;
        AssignUuFrom((uu*)(void*)result, PassUuValue(_Val1));
        lqa((UuBase*)(void*)result);
        return result;
    }

    internal static unsafe ContextBuffer* PassUxValue(ContextBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// ContextBuffer variant: AssignUxFrom forwards to ltj, then lqc runs on the result viewed as
    /// UxBase.
    /// </summary>
    internal static unsafe UxAssignResult* AssignOneThenVariadicUx(UxAssignResult* target, _One_then_variadic_args_t tag, ContextBuffer* _Val1)
    {
        UxAssignResult* result = target;
        AssignUxFrom((ContextBuffer*)(void*)result, PassUxValue(_Val1));
        lqc((UxBase*)(void*)result);
        return result;
    }

    internal static unsafe ElementOutputBuffer* PassVuValue(ElementOutputBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// ElementOutputBuffer variant: AssignVuFrom forwards to ltk, then lqe runs on the same
    /// address.
    /// </summary>
    internal static unsafe VuAssignResult* AssignOneThenVariadicVu(VuAssignResult* target, _One_then_variadic_args_t tag, ElementOutputBuffer* _Val1)
    {
        VuAssignResult* result = target;
        AssignVuFrom((ElementOutputBuffer*)(void*)result, PassVuValue(_Val1));
        lqe((VuBase*)(void*)result);
        return result;
    }

    internal static unsafe GateBuffer* PassVxValue(GateBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// GateBuffer variant: AssignVxFrom forwards to ltl, then lqg runs on the result.
    /// </summary>
    internal static unsafe VxAssignResult* AssignOneThenVariadicVx(VxAssignResult* target, _One_then_variadic_args_t tag, GateBuffer* _Val1)
    {
        VxAssignResult* result = target;
        AssignVxFrom((GateBuffer*)(void*)result, PassVxValue(_Val1));
        lqg((VxBase*)(void*)result);
        return result;
    }

    internal static unsafe TimeGainBuffer* PassWaValue(TimeGainBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// TimeGainBuffer variant: AssignWaFrom forwards to ltt, then lqi runs on the result viewed as
    /// WaBase.
    /// </summary>
    internal static unsafe DataBlock32Of03* AssignOneThenVariadicWa(DataBlock32Of03* target, _One_then_variadic_args_t tag, TimeGainBuffer* _Val1)
    {
        DataBlock32Of03* result = target;
        AssignWaFrom((TimeGainBuffer*)(void*)result, PassWaValue(_Val1));
        lqi((WaBase*)(void*)result);
        return result;
    }

    /// <summary>
    /// The Pass*Pointer helpers in this run return their argument as given; some callers use them
    /// as the source operand of an assignment.
    /// </summary>
    internal static unsafe CscanBuffer* PassVaPointer(CscanBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe QtBuffer* PassQtPointer(QtBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe RbBuffer* PassRbPointer(RbBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe SoundVelocityAllocator* PassVcPointer(SoundVelocityAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe VdBuffer* PassVdPointer(VdBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe TfmContextAllocator* PassVePointer(TfmContextAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe VfBuffer* PassVfPointer(VfBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ContextAllocator* PassVgPointer(ContextAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ElementOutputAllocator* PassWdPointer(ElementOutputAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe GateAllocator* PassWePointer(GateAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe TimeGainAllocator* PassWfPointer(TimeGainAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe PnBuffer* PassPnPointer(PnBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe IaBuffer* PassIaPointer(IaBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe PqBuffer* PassPqPointer(PqBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe IbBuffer* PassIbPointer(IbBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Shape step first, element step second: CopyMatrixShape reaches a method with an empty body,
    /// so every effect of the copy comes from nbt receiving dst, src and func.
    /// </summary>
    internal static unsafe void CopyMatrixWithFunction(MatrixBase* dst, MatrixBase* src, MatrixFunctor* func)
    {
        CopyMatrixShape(dst, src);
        nbt(dst, src, func);
    }

    /// <summary>
    /// Source and target are both reinterpreted as CscanBuffer and passed to lqz; target is
    /// returned so AssignOneThenVariadicUf can continue on the same address.
    /// </summary>
    internal static unsafe ValueBufferA* AssignUfFrom(ValueBufferA* target, ValueBufferA* _Right)
    {
        lqz((CscanBuffer*)(void*)target, (CscanBuffer*)(void*)PassUfValueCopy(_Right));
        return target;
    }

    /// <summary>
    /// Same pattern through lrf with both sides viewed as RbBuffer.
    /// </summary>
    internal static unsafe PjBuffer* AssignPjFrom(PjBuffer* target, PjBuffer* _Right)
    {
        lrf((RbBuffer*)(void*)target, (RbBuffer*)(void*)PassPjValueCopy(_Right));
        return target;
    }

    /// <summary>
    /// Forwards to ltf with both sides viewed as SoundVelocityAllocator; _Right reaches it through
    /// the identity PassUlValueCopy.
    /// </summary>
    internal static unsafe SoundVelocityBuffer* AssignUlFrom(SoundVelocityBuffer* target, SoundVelocityBuffer* _Right)
    {
        ltf((SoundVelocityAllocator*)(void*)target, (SoundVelocityAllocator*)(void*)PassUlValueCopy(_Right));
        return target;
    }

    /// <summary>
    /// Each remaining Assign*From method uses the same shape: identity-copy the source pointer,
    /// reinterpret both pointers, call the paired routine, and return target.
    /// </summary>
    internal static unsafe uo* AssignUoFrom(uo* target, uo* _Right)
    {
        ltg((VdBuffer*)(void*)target, (VdBuffer*)(void*)PassUoValueCopy(_Right));
        return target;
    }

    internal static unsafe TfmContextBuffer* AssignUrFrom(TfmContextBuffer* target, TfmContextBuffer* _Right)
    {
        lth((TfmContextAllocator*)(void*)target, (TfmContextAllocator*)(void*)PassUrValueCopy(_Right));
        return target;
    }

    internal static unsafe uu* AssignUuFrom(uu* target, uu* _Right)
    {
        lti((VfBuffer*)(void*)target, (VfBuffer*)(void*)PassUuValueCopy(_Right));
        return target;
    }

    internal static unsafe ContextBuffer* AssignUxFrom(ContextBuffer* target, ContextBuffer* _Right)
    {
        ltj((ContextAllocator*)(void*)target, (ContextAllocator*)(void*)PassUxValueCopy(_Right));
        return target;
    }

    internal static unsafe ElementOutputBuffer* AssignVuFrom(ElementOutputBuffer* target, ElementOutputBuffer* _Right)
    {
        ltk((ElementOutputAllocator*)(void*)target, (ElementOutputAllocator*)(void*)PassVuValueCopy(_Right));
        return target;
    }

    internal static unsafe GateBuffer* AssignVxFrom(GateBuffer* target, GateBuffer* _Right)
    {
        ltl((GateAllocator*)(void*)target, (GateAllocator*)(void*)PassVxValueCopy(_Right));
        return target;
    }

    internal static unsafe TimeGainBuffer* AssignWaFrom(TimeGainBuffer* target, TimeGainBuffer* _Right)
    {
        ltt((TimeGainAllocator*)(void*)target, (TimeGainAllocator*)(void*)PassWaValueCopy(_Right));
        return target;
    }

    /// <summary>
    /// The Pass* setup helpers from here return their pointer unchanged; they add no copy and no
    /// check.
    /// </summary>
    internal static unsafe Minoza.Ultrasound.PhasedArrayElementSetup* PassPhasedArrayElementSetup(Minoza.Ultrasound.PhasedArrayElementSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Minoza.Ultrasound.PhasedArrayConnectorSetup* PassPhasedArrayConnectorSetup(Minoza.Ultrasound.PhasedArrayConnectorSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Minoza.Ultrasound.ConventionalConnectorSetup* PassConventionalConnectorSetup(Minoza.Ultrasound.ConventionalConnectorSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Minoza.InspectionEncoderSetup* PassInspectionEncoderSetup(Minoza.InspectionEncoderSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Minoza.EncoderSetup* PassEncoderSetup(Minoza.EncoderSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Minoza.Ultrasound.ProbePositioningSetup* PassProbePositioningSetup(Minoza.Ultrasound.ProbePositioningSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Minoza.Ultrasound.TimeCorrectedGainPointSetup* PassTimeGainPointSetup(Minoza.Ultrasound.TimeCorrectedGainPointSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Element* PassElementValue(Element* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Innermost construction step for Element: allocator, destination slot and source value go to
    /// ndx as they stand, after an identity pass of the value.
    /// </summary>
    internal static unsafe void ConstructElementIntoAllocator(ElementAllocator* _Al, Element* _Ptr, Element* value)
    {
        ndx(_Al, _Ptr, PassElementValue(value));
    }

    internal static unsafe Position* PassPositionValue(Position* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Innermost construction step for Position, forwarded to ndy.
    /// </summary>
    internal static unsafe void ConstructPositionIntoAllocator(PositionAllocator* _Al, Position* _Ptr, Position* value)
    {
        ndy(_Al, _Ptr, PassPositionValue(value));
    }

    internal static unsafe TFMDescriptor* PassTfmDescriptorValue(TFMDescriptor* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Innermost construction step for TFMDescriptor, forwarded to ndz.
    /// </summary>
    internal static unsafe void ConstructTfmDescriptorIntoAllocator(TfmDescriptorAllocator* _Al, TFMDescriptor* _Ptr, TFMDescriptor* value)
    {
        ndz(_Al, _Ptr, PassTfmDescriptorValue(value));
    }

    internal static unsafe DataBuffer* PassBufferValue(DataBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructBufferIntoAllocator(BufferAllocator* _Al, DataBuffer* _Ptr, DataBuffer* value)
    {
        nea(_Al, _Ptr, PassBufferValue(value));
    }

    internal static unsafe CscanDescriptor* PassCscanDescriptorValue(CscanDescriptor* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// CscanDescriptor step; the allocator arrives already viewed as CscanBuffer, and neb receives
    /// it along with the slot and value.
    /// </summary>
    internal static unsafe void ConstructCscanDescriptorIntoAllocator(CscanBuffer* _Al, CscanDescriptor* _Ptr, CscanDescriptor* value)
    {
        neb(_Al, _Ptr, PassCscanDescriptorValue(value));
    }

    internal static unsafe AscanDescriptor* PassAscanDescriptorValue(AscanDescriptor* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructAscanDescriptorIntoAllocator(AscanAllocator* _Al, AscanDescriptor* _Ptr, AscanDescriptor* value)
    {
        nec(_Al, _Ptr, PassAscanDescriptorValue(value));
    }

    internal static unsafe Palette* PassPaletteValue(Palette* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructPaletteIntoAllocator(PaletteAllocator* _Al, Palette* _Ptr, Palette* value)
    {
        ned(_Al, _Ptr, PassPaletteValue(value));
    }

    internal static unsafe GroupSetup* PassGroupSetupValue(GroupSetup* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// GroupSetup step, forwarded to nee; each construction step in this run differs only in value
    /// type and target routine.
    /// </summary>
    internal static unsafe void ConstructGroupSetupIntoAllocator(GroupSetupAllocator* _Al, GroupSetup* _Ptr, GroupSetup* value)
    {
        nee(_Al, _Ptr, PassGroupSetupValue(value));
    }

    internal static unsafe FMCSettingSetup* PassFmcSettingValue(FMCSettingSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructFmcSettingIntoAllocator(FmcSettingAllocator* _Al, FMCSettingSetup* _Ptr, FMCSettingSetup* value)
    {
        nef(_Al, _Ptr, PassFmcSettingValue(value));
    }

    internal static unsafe TFMContextGroupSetup* PassTfmGroupSetupValue(TFMContextGroupSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructTfmGroupSetupIntoAllocator(TfmGroupAllocator* _Al, TFMContextGroupSetup* _Ptr, TFMContextGroupSetup* value)
    {
        neg(_Al, _Ptr, PassTfmGroupSetupValue(value));
    }

    internal static unsafe ContextGroupSetup* PassContextGroupSetupValue(ContextGroupSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructContextGroupSetupIntoAllocator(ContextGroupAllocator* _Al, ContextGroupSetup* _Ptr, ContextGroupSetup* value)
    {
        neh(_Al, _Ptr, PassContextGroupSetupValue(value));
    }

    internal static unsafe SoundVelocitySetup* PassSoundVelocityValue(SoundVelocitySetup* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// SoundVelocitySetup step, forwarded to nei; ConstructSoundVelocity reaches this after
    /// reinterpreting its buffer as SoundVelocityAllocator.
    /// </summary>
    internal static unsafe void ConstructSoundVelocityIntoAllocator(SoundVelocityAllocator* _Al, SoundVelocitySetup* _Ptr, SoundVelocitySetup* value)
    {
        nei(_Al, _Ptr, PassSoundVelocityValue(value));
    }

    internal static unsafe TFMContextSetup* PassTfmContextSetupValue(TFMContextSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructTfmContextSetupIntoAllocator(TfmContextAllocator* _Al, TFMContextSetup* _Ptr, TFMContextSetup* value)
    {
        nej(_Al, _Ptr, PassTfmContextSetupValue(value));
    }

    internal static unsafe ContextSetup* PassContextSetupValue(ContextSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructContextSetupIntoAllocator(ContextAllocator* _Al, ContextSetup* _Ptr, ContextSetup* value)
    {
        nek(_Al, _Ptr, PassContextSetupValue(value));
    }

    internal static unsafe ElementOutputSetup* PassElementOutputValue(ElementOutputSetup* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructElementOutputIntoAllocator(ElementOutputAllocator* _Al, ElementOutputSetup* _Ptr, ElementOutputSetup* value)
    {
        nel(_Al, _Ptr, PassElementOutputValue(value));
    }

    internal static unsafe GateSetup* PassGateSetupValue(GateSetup* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// GateSetup step, forwarded to nem; this is the last of the identity-pass construction steps.
    /// </summary>
    internal static unsafe void ConstructGateSetupIntoAllocator(GateAllocator* _Al, GateSetup* _Ptr, GateSetup* value)
    {
        nem(_Al, _Ptr, PassGateSetupValue(value));
    }

    /// <summary>
    /// Unlike the other construction paths, the value here is passed through nen instead of an
    /// identity Pass* helper, and the allocator is reinterpreted as TimeGainAllocator before neo
    /// receives it.
    /// </summary>
    internal static unsafe void ConstructTimeGainPointIntoAllocator(TimeGainBuffer* allocator, TimeCorrectedGainPointSetup* _Ptr, TimeCorrectedGainPointSetup* value)
    {
        neo((TimeGainAllocator*)(void*)allocator, _Ptr, nen(value));
    }

    internal static unsafe PnBuffer* PassPnValue(PnBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Two-step assignment for PnBuffer: AssignPnFrom runs first, then lou on the result viewed as
    /// PnBase; target is returned.
    /// </summary>
    internal static unsafe PnAssignResult* AssignOneThenVariadicPn(PnAssignResult* target, _One_then_variadic_args_t tag, PnBuffer* _Val1)
    {
        PnAssignResult* result = target;
        AssignPnFrom((PnBuffer*)(void*)result, PassPnValue(_Val1));
        lou((PnBase*)(void*)result);
        return result;
    }

    internal static unsafe PqBuffer* PassPqValue(PqBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// PqBuffer counterpart: AssignPqFrom, then loy on the same address.
    /// </summary>
    internal static unsafe PqAssignResult* AssignOneThenVariadicPq(PqAssignResult* target, _One_then_variadic_args_t tag, PqBuffer* _Val1)
    {
        PqAssignResult* result = target;
        AssignPqFrom((PqBuffer*)(void*)result, PassPqValue(_Val1));
        loy((PqBase*)(void*)result);
        return result;
    }

    /// <summary>
    /// Shape step of a matrix copy; it forwards to CopyMatrixShapeNoOp, whose body is empty, so dst
    /// is left as it was.
    /// </summary>
    internal static unsafe void CopyMatrixShape(MatrixBase* dst, MatrixBase* src)
    {
        CopyMatrixShapeNoOp(dst, src);
    }

    /// <summary>
    /// The Pass*ValueCopy helpers return their argument unchanged; the source pointer itself is
    /// what reaches the Assign*From targets, with no separate copy made here.
    /// </summary>
    internal static unsafe ValueBufferA* PassUfValueCopy(ValueBufferA* _Arg)
    {
        return _Arg;
    }

    internal static unsafe PjBuffer* PassPjValueCopy(PjBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe SoundVelocityBuffer* PassUlValueCopy(SoundVelocityBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe uo* PassUoValueCopy(uo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe TfmContextBuffer* PassUrValueCopy(TfmContextBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe uu* PassUuValueCopy(uu* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ContextBuffer* PassUxValueCopy(ContextBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ElementOutputBuffer* PassVuValueCopy(ElementOutputBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe GateBuffer* PassVxValueCopy(GateBuffer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe TimeGainBuffer* PassWaValueCopy(TimeGainBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Teardown chain: the same address is viewed in turn as AvlBase, AvqBase and AvvBase, and only
    /// the last step does work, calling jwc. A pointer of any of the three types can enter the
    /// chain at its own level.
    /// </summary>
    internal static unsafe void DestroyAvlChain(AvlBase* self)
    {
        DestroyAvqChain((AvqBase*)self);
    }

    internal static unsafe void DestroyAvqChain(AvqBase* self)
    {
        DestroyAvvChain((AvvBase*)self);
    }

    internal static unsafe void DestroyAvvChain(AvvBase* self)
    {
        // The checked context does not alter this pointer-to-pointer cast; jwc receives the same
        // address viewed as noncopyable.
        jwc(checked((noncopyable*)self));
    }

    /// <summary>
    /// Starts the kernel reset sequence; see ResetKernel for the order of steps.
    /// </summary>
    internal static unsafe void DestroyKernel(KernelBase* kernel)
    {
        ResetKernel(kernel);
    }

    internal static unsafe void CopyMatrixShapeNoOp(MatrixBase* dst, MatrixBase* src)
    {
    }

    /// <summary>
    /// Calls ncy with self viewed as AvqBase and the matrix viewed as MatrixView, then returns self
    /// so the caller keeps using the same object.
    /// </summary>
    internal static unsafe AvlBase* InitAvl(AvlBase* self, MatrixBase* m)
    {
        ncy((AvqBase*)self, (MatrixView*)m);
        return self;
    }

    /// <summary>
    /// Reinterprets the source pointer as MatrixBase at the same address; nothing is read or
    /// copied.
    /// </summary>
    internal static unsafe MatrixBase* ToMatrixPointer(MatrixSource* source)
    {
        return (MatrixBase*)source;
    }

    /// <summary>
    /// Routes through AssignRc with both sides viewed as RcBase, then returns target for chaining
    /// by AssignOneThenVariadicPn.
    /// </summary>
    internal static unsafe PnBuffer* AssignPnFrom(PnBuffer* target, PnBuffer* _Right)
    {
        AssignRc((RcBase*)(void*)target, (RcBase*)(void*)PassPnPointer(_Right));
        return target;
    }

    /// <summary>
    /// Same route through AssignRd with both sides viewed as RdBase.
    /// </summary>
    internal static unsafe PqBuffer* AssignPqFrom(PqBuffer* target, PqBuffer* _Right)
    {
        AssignRd((RdBase*)(void*)target, (RdBase*)(void*)PassPqPointer(_Right));
        return target;
    }

    /// <summary>
    /// First link of a fixed chain: ndc is called with 0, then ResetKernelPhaseOne through
    /// ResetKernelPhaseFour call ndc with 1, 2, 3 and 4, and ndl runs last. The order is fixed by
    /// each phase calling the next.
    /// </summary>
    internal static unsafe void ResetKernel(KernelBase* kernel)
    {
        ndc(kernel, 0L);
        ResetKernelPhaseOne(kernel);
    }

    /// <summary>
    /// Copies one double (8 bytes) from other to target and returns target; target and other may be
    /// the same pointer, in which case the value is unchanged.
    /// </summary>
    [SpecialName]
    internal static unsafe DoubleValueBase* AssignDoubleValue(DoubleValueBase* target, DoubleValueBase* other)
    {
        DoubleValueBase* result = target;
        *(double*)(void*)result = *(double*)(void*)other;
        return result;
    }

    /// <summary>
    /// Returns target; other is not read in this body.
    /// </summary>
    [SpecialName]
    internal static unsafe RcBase* AssignRc(RcBase* target, RcBase* other)
    {
        return target;
    }

    [SpecialName]
    internal static unsafe RdBase* AssignRd(RdBase* target, RdBase* other)
    {
        return target;
    }

    /// <summary>
    /// Calls jwb on self viewed as noncopyable, then returns self.
    /// </summary>
    internal static unsafe AvvBase* FinalizeAvv(AvvBase* self)
    {
        jwb(checked((noncopyable*)self));
        return self;
    }

    /// <summary>
    /// Second link of the reset chain: ndc with 1, then phase two.
    /// </summary>
    internal static unsafe void ResetKernelPhaseOne(KernelBase* kernel)
    {
        ndc(kernel, 1L);
        ResetKernelPhaseTwo(kernel);
    }

    /// <summary>
    /// The count is lwp applied to the result of lxc on this object viewed as a MatrixSource; no
    /// range check is made on the returned long.
    /// </summary>
    internal static unsafe long ComputeCount(CountedBase* self)
    {
        return lwp(lxc((MatrixSource*)self));
    }

    /// <summary>
    /// Third link: ndc with 2, then phase three.
    /// </summary>
    internal static unsafe void ResetKernelPhaseTwo(KernelBase* kernel)
    {
        ndc(kernel, 2L);
        ResetKernelPhaseThree(kernel);
    }

    /// <summary>
    /// Reads the first pointer-sized field of the evaluator as a double array base and offsets it
    /// by index elements, so index 3 gives base plus 24 bytes. No bounds check is done; a negative
    /// index points before the base.
    /// </summary>
    internal static unsafe double* IndexDoublePointer(AvqBase* evaluator, long index)
    {
        return *(double**)evaluator + index;
    }

    /// <summary>
    /// Same computation as IndexDoublePointer: base field plus index doubles.
    /// </summary>
    internal static unsafe double* IndexDoublePointerAlt(AvqBase* evaluator, long index)
    {
        return *(double**)evaluator + index;
    }

    /// <summary>
    /// Copies one double from src to dst; functor is not read, which fits the signature shape of
    /// the func passed to CopyMatrixData.
    /// </summary>
    internal static unsafe void CopyDoubleValue(MatrixFunctor* functor, double* dst, double* src)
    {
        *dst = *src;
    }

    /// <summary>
    /// Fourth link: ndc with 3, then phase four.
    /// </summary>
    internal static unsafe void ResetKernelPhaseThree(KernelBase* kernel)
    {
        ndc(kernel, 3L);
        ResetKernelPhaseFour(kernel);
    }

    /// <summary>
    /// Last link: ndc with 4, followed by ndl, so ndl runs only after ndc has been called with 0
    /// through 4.
    /// </summary>
    internal static unsafe void ResetKernelPhaseFour(KernelBase* kernel)
    {
        ndc(kernel, 4L);
        ndl(kernel);
    }
}
