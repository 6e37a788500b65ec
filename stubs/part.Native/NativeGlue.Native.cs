// Stand-in for the native C++ functions (standard library, Eigen, native struct code) that 009's
// <Module> glue calls. Their bodies are native and cannot be had in C#; each throws.
using System;
using std;
using Eigen;
using Eigen.@internal;
using Minoza.Ultrasound;
using Minoza.Ultrasound.Data;

internal partial class NativeGlue
{
    internal static unsafe double* lif(double* arg) => throw new NotSupportedException();
    internal static unsafe TimeCorrectedGainPointSetup* nen(TimeCorrectedGainPointSetup* arg) => throw new NotSupportedException();
    internal static unsafe MatrixBase* lxc(MatrixSource* source) => throw new NotSupportedException();
    internal static unsafe long lwp(MatrixBase* matrix) => throw new NotSupportedException();
    internal static unsafe void nbt(MatrixBase* dst, MatrixBase* src, MatrixFunctor* func) => throw new NotSupportedException();
    internal static unsafe void ncy(AvqBase* self, MatrixView* m) => throw new NotSupportedException();
    internal static unsafe void ndc(KernelBase* kernel, long index) => throw new NotSupportedException();
    internal static unsafe void ndl(KernelBase* kernel) => throw new NotSupportedException();
    internal static unsafe void jwb(noncopyable* self) => throw new NotSupportedException();
    internal static unsafe void jwc(noncopyable* self) => throw new NotSupportedException();
    internal static unsafe void lnp(UfBase* self) => throw new NotSupportedException();
    internal static unsafe void loo(PjBase* self) => throw new NotSupportedException();
    internal static unsafe void lpu(UlBase* self) => throw new NotSupportedException();
    internal static unsafe void lpw(UoBase* self) => throw new NotSupportedException();
    internal static unsafe void lpy(UrBase* self) => throw new NotSupportedException();
    internal static unsafe void lqa(UuBase* self) => throw new NotSupportedException();
    internal static unsafe void lqc(UxBase* self) => throw new NotSupportedException();
    internal static unsafe void lqe(VuBase* self) => throw new NotSupportedException();
    internal static unsafe void lqg(VxBase* self) => throw new NotSupportedException();
    internal static unsafe void lqi(WaBase* self) => throw new NotSupportedException();
    internal static unsafe void lou(PnBase* self) => throw new NotSupportedException();
    internal static unsafe void loy(PqBase* self) => throw new NotSupportedException();
    internal static unsafe void lqz(CscanBuffer* target, CscanBuffer* right) => throw new NotSupportedException();
    internal static unsafe void lrf(RbBuffer* target, RbBuffer* right) => throw new NotSupportedException();
    internal static unsafe void ltf(SoundVelocityAllocator* target, SoundVelocityAllocator* right) => throw new NotSupportedException();
    internal static unsafe void ltg(VdBuffer* target, VdBuffer* right) => throw new NotSupportedException();
    internal static unsafe void lth(TfmContextAllocator* target, TfmContextAllocator* right) => throw new NotSupportedException();
    internal static unsafe void lti(VfBuffer* target, VfBuffer* right) => throw new NotSupportedException();
    internal static unsafe void ltj(ContextAllocator* target, ContextAllocator* right) => throw new NotSupportedException();
    internal static unsafe void ltk(ElementOutputAllocator* target, ElementOutputAllocator* right) => throw new NotSupportedException();
    internal static unsafe void ltl(GateAllocator* target, GateAllocator* right) => throw new NotSupportedException();
    internal static unsafe void ltt(TimeGainAllocator* target, TimeGainAllocator* right) => throw new NotSupportedException();
    internal static unsafe void ndx(ElementAllocator* al, Element* ptr, Element* value) => throw new NotSupportedException();
    internal static unsafe void ndy(PositionAllocator* al, Position* ptr, Position* value) => throw new NotSupportedException();
    internal static unsafe void ndz(TfmDescriptorAllocator* al, TFMDescriptor* ptr, TFMDescriptor* value) => throw new NotSupportedException();
    internal static unsafe void nea(BufferAllocator* al, DataBuffer* ptr, DataBuffer* value) => throw new NotSupportedException();
    internal static unsafe void neb(CscanBuffer* al, CscanDescriptor* ptr, CscanDescriptor* value) => throw new NotSupportedException();
    internal static unsafe void nec(AscanAllocator* al, AscanDescriptor* ptr, AscanDescriptor* value) => throw new NotSupportedException();
    internal static unsafe void ned(PaletteAllocator* al, Palette* ptr, Palette* value) => throw new NotSupportedException();
    internal static unsafe void nee(GroupSetupAllocator* al, GroupSetup* ptr, GroupSetup* value) => throw new NotSupportedException();
    internal static unsafe void nef(FmcSettingAllocator* al, FMCSettingSetup* ptr, FMCSettingSetup* value) => throw new NotSupportedException();
    internal static unsafe void neg(TfmGroupAllocator* al, TFMContextGroupSetup* ptr, TFMContextGroupSetup* value) => throw new NotSupportedException();
    internal static unsafe void neh(ContextGroupAllocator* al, ContextGroupSetup* ptr, ContextGroupSetup* value) => throw new NotSupportedException();
    internal static unsafe void nei(SoundVelocityAllocator* al, SoundVelocitySetup* ptr, SoundVelocitySetup* value) => throw new NotSupportedException();
    internal static unsafe void nej(TfmContextAllocator* al, TFMContextSetup* ptr, TFMContextSetup* value) => throw new NotSupportedException();
    internal static unsafe void nek(ContextAllocator* al, ContextSetup* ptr, ContextSetup* value) => throw new NotSupportedException();
    internal static unsafe void nel(ElementOutputAllocator* al, ElementOutputSetup* ptr, ElementOutputSetup* value) => throw new NotSupportedException();
    internal static unsafe void nem(GateAllocator* al, GateSetup* ptr, GateSetup* value) => throw new NotSupportedException();
    internal static unsafe void neo(TimeGainAllocator* al, TimeCorrectedGainPointSetup* ptr, TimeCorrectedGainPointSetup* value) => throw new NotSupportedException();
}
