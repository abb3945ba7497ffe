/*
 * Serializable enum of shader property names plus a final Other member.
 */
using System;

namespace DCM
{
    [Serializable]
    public enum CommonShaderProperties
    {
        _MainTex,
        _BumpMap,
        _Cube,
        _DecalTex,
        _Detail,
        _ParallaxMap,
        Other
    }
}
