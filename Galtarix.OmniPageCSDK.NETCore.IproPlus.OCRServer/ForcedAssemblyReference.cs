using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

// ForcedAssemblyReference - force compiler to create a reference to another assembly
internal static class ForcedAssemblyReference
{
    /// <summary>
    /// A static field of this type is enough to keep that assembly referenced.
    /// </summary>
    internal static NativeBstrMarshaler nativebstrmarshaler = new NativeBstrMarshaler();
}
