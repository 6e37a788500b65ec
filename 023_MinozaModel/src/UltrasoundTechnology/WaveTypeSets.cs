namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Sets of wave paths.
    /// </summary>
    public enum WaveTypeSets
    {
        /// <summary>
        /// L wave in wedge &
        /// L wave in material.
        /// </summary>
        LL,

        /// <summary>
        /// T wave in wedge &
        /// T wave in material.
        /// </summary>
        TT,

        /// <summary>
        /// T wave in wedge &
        /// T wave in material,
        /// T wave in material,
        /// T wave in wedge.
        /// </summary>
        TTTT,

        /// <summary>
        /// T wave in wedge &
        /// T wave in material,
        /// T wave in material.
        /// </summary>
        TTT,

        /// <summary>
        /// T wave in wedge &
        /// L wave in material,
        /// T wave in material.
        /// </summary>
        TLT,

        /// <summary>
        /// T wave in wedge &
        /// L wave in material,
        /// L wave in material.
        /// </summary>
        TLL,

        /// <summary>
        /// L wave in wedge &
        /// L wave in material,
        /// L wave in material.
        /// </summary>
        LLL,

        /// <summary>
        /// L wave in wedge &
        /// T wave in material,
        /// T wave in material.
        /// </summary>
        LTT,

        /// <summary>
        /// T wave in wedge &
        /// T wave in material,
        /// L wave in material.
        /// </summary>
        TTL,

        /// <summary>
        /// T wave in wedge &
        /// T wave in material,
        /// T wave in material,
        /// T wave in material.
        /// </summary>
        TTTTT,

        /// <summary>
        /// L wave in wedge &
        /// L wave in material,
        /// L wave in material,
        /// L wave in material.
        /// </summary>
        LLLL,

        /// <summary>
        /// L wave in wedge &
        /// L wave in material,
        /// T wave in material.
        /// </summary>
        LLT
    }
}
