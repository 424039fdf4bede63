namespace Galtarix.OmniPageCSDK.IproPlus
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines the DocumentMarshaler class.
    /// </summary>
    public class DocumentMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Private static object that stores an instance of the DocumentMarshaler class.
        /// </summary>
        private static DocumentMarshaler marshaler;

        /// <summary>
        /// The Constructor for DocumentMarshaler
        /// </summary>
        public DocumentMarshaler()
        {
        }

        /// <summary>
        /// Performs necessary cleanup of the managed data when the ICustomMarshaler instance is no longer needed.
        /// </summary>
        /// <param name="ManagedObj">The managed object to be destroyed.</param>
        [System.Security.SecuritySafeCritical]
        public void CleanUpManagedData(object ManagedObj)
        {
        }

        /// <summary>
        /// Releases the interface pointer that MarshalManagedToNative handed out.
        /// </summary>
        /// <param name="pNativeData">Pointer to native data</param>
        [System.Security.SecuritySafeCritical]
        public void CleanUpNativeData(IntPtr pNativeData)
        {
            // A zero pointer means MarshalManagedToNative handed out nothing, so there is no
            // reference to release.
            if (pNativeData == IntPtr.Zero) return;
            // The Document that added the reference is not reachable here, so the vtable is read
            // from the interface pointer itself.
            VTable vtable = new VTable();
            vtable.Initialize(pNativeData, false);
            // Balances the pAddRef in MarshalManagedToNative; without it every marshaled call
            // leaks one reference.
            vtable.pRelease(pNativeData);
        }

        /// <summary>
        ///  Returns the size of the native data to be marshaled.
        /// </summary>
        /// <returns>Size of native data</returns>
        [System.Security.SecuritySafeCritical]
        public int GetNativeDataSize()
        {
            // -1 is what ICustomMarshaler expects when the marshaled type is not a value type.
            return (-1);
        }

        /// <summary>
        /// Converts unmanaged data to managed data.
        /// </summary>
        /// <param name="pNativeData">Pointer to native data</param>
        /// <returns>Reference to marshaled object</returns>
        [System.Security.SecuritySafeCritical]
        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            // A zero interface pointer becomes a null reference rather than a Document wrapping
            // zero.
            if (pNativeData == IntPtr.Zero) return null;
            else return new Document(pNativeData, true);
        }

        /// <summary>
        /// Converts managed data to unmanaged data.
        /// </summary>
        /// <param name="ManagedObj">The managed object to be converted.</param>
        /// <returns>The object's interface pointer, AddRef'ed</returns>
        [System.Security.SecuritySafeCritical]
        public IntPtr MarshalManagedToNative(object ManagedObj)
        {
            Document obj = ManagedObj as Document;
            // A null argument, a non-Document or a wrapper with no interface all marshal as a zero
            // pointer instead of throwing.
            if (obj == null || obj.pInterface == IntPtr.Zero) return IntPtr.Zero;
            // The native side gets its own reference, which CleanUpNativeData drops again.
            obj.vtable.pAddRef(obj.pInterface);
            return obj.pInterface;
        }

        /// <summary>
        /// Creates the static instance of this class.
        /// </summary>
        /// <param name="cookie">Modifies the actions of the marshaler instance.</param>
        /// <returns>An instance of the DocumentMarshaler class.</returns>
        [System.Security.SecuritySafeCritical]
        public static ICustomMarshaler GetInstance(string cookie)
        {
            // If the marshaler object doesn't exist, create it.
            if (marshaler == null)
            {
                // The cookie is not used, so every caller shares this one stateless instance.
                return marshaler = new DocumentMarshaler();
            }
            else
            {
                // Return the stored instance of the marshaler object.
                return marshaler;
            }
        }
    }
}
