/*
 * Re-declares InternalCurrentFormation with new, so internal callers get the internal formation
 * settings type.
 */
namespace Minoza.Model.UltrasoundTechnology
{
    internal interface IInternalFormationNotifier : ICurrentFormationNotifier
    {
        /// <summary>
        /// Current Formation.
        /// </summary>
        new IInternalFormationSettings InternalCurrentFormation { get; }
    }
}
