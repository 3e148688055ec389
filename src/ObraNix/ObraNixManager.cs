/*
 * Declares a parameterless callback delegate type in the ObraNix namespace.
 */
using UnityEngine;
using EvdeLia;

namespace ObraNix
{
    public delegate void ObraNixDelegate();
}
