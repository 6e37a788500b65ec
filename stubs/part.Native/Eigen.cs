// Stand-in for the Eigen matrix library types (namespaces Eigen and Eigen.internal) that 009's
// <Module> glue names: matrices, views, functors, evaluators and assignment kernels. Their layout is
// native C++ template code and cannot be had in C#; empty structs let NativeGlue.cs compile.
namespace Eigen
{
    internal struct MatrixBase { }
    internal struct MatrixSource { }
    internal struct MatrixView { }
    internal struct MatrixFunctor { }
    internal struct CountedBase { }
}

namespace Eigen.@internal
{
    internal struct noncopyable { }
    internal struct AvlBase { }
    internal struct AvqBase { }
    internal struct AvvBase { }
    internal struct KernelBase { }
}
