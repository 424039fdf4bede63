using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Security;
using Galtarix.OmniPageCSDK.CAPI;
using Galtarix.OmniPageCSDK.ArgTypes;

namespace Galtarix.OmniPageCSDK.Objects
{    
	/// <summary>
	/// This class is intended for setting and getting OmniPage settings. Settings can be of Scalar or Array types.
	/// <para>Scalar type contains a single value. Array type can contain several values.</para>
	/// </summary>
	public partial class SettingNode : IEnumerable
	{
        /// <summary>
        /// Setting identifier.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int settingID;

        /// <summary>
        /// Set only by the constructors, from the name that kRecSettingGetName reports. It is the
        /// key SettingHandle uses to find the native setting.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string name = "" ;

        [SecuritySafeCritical]
		internal SettingNode()
		{
		}

        /// <summary>
        /// Wraps an existing native setting. The stored name is read back from the handle, so later
        /// lookups in SettingHandle resolve to this same setting. If kRecSettingGetName fails, the
        /// exception leaves the constructor before settingID is assigned.
        /// </summary>
        [SecuritySafeCritical]
		internal SettingNode(IntPtr hsetting, int sid)
		{
            name = "";            
            CSDKException.Check(RecAPI.kRecSettingGetName(hsetting, out name));
			this.settingID = sid;
		}

		/// <summary>
		/// Creates setting node with integer value
		/// </summary>
		/// <param name="parent">Parent setting node</param>
		/// <param name="name">Setting node name</param>
		/// <param name="flags">User Setting flags. Please see STSFLAGS.</param>
		/// <param name="defvalue">Default node value</param>
		[SecuritySafeCritical]
		public SettingNode(SettingNode parent, string name, STSFLAGS flags, int defvalue)
        {
            this.name = "";
            IntPtr handle = IntPtr.Zero;

            // The new handle is used only to read back the name that the native layer assigned.
            // The name field is what SettingHandle resolves later, and it is not the name argument
            // as passed.
            CSDKException.Check(RecAPI.kRecSettingCreateInt(out handle, STSTYPES.kRecSTSInt, parent.SettingHandle, name, flags, defvalue, null));
            CSDKException.Check(RecAPI.kRecSettingGetName(handle, out this.name));

			// The new node always inherits the parent's settingID, so a child created here belongs
			// to the same setting collection as its parent.
			this.settingID = parent.settingID;
		}

		/// <summary>
		/// Creates setting node with boolean value
		/// </summary>
		/// <param name="parent">Parent setting node</param>
		/// <param name="name">Setting node name</param>
		/// <param name="flags">User Setting flags. Please see STSFLAGS.</param>
		/// <param name="defvalue">Default node value</param>
		[SecuritySafeCritical]
		public SettingNode(SettingNode parent, string name, STSFLAGS flags, bool defvalue)
        {
            this.name = "";
            IntPtr handle = IntPtr.Zero;

            // Booleans are stored as native integers: true becomes 1 and false becomes 0.
            // BoolValue reads any non-zero value back as true.
            CSDKException.Check(RecAPI.kRecSettingCreateInt(out handle, STSTYPES.kRecSTSBool, parent.SettingHandle, name, flags, defvalue ? 1 : 0, null));
            CSDKException.Check(RecAPI.kRecSettingGetName(handle, out this.name));

			this.settingID = parent.settingID;
		}

		/// <summary>
		/// Creates setting node with double value
		/// </summary>
		/// <param name="parent">Parent setting node</param>
		/// <param name="name">Setting node name</param>
		/// <param name="flags">User Setting flags. Please see STSFLAGS.</param>
		/// <param name="defvalue">Default node value</param>
		[SecuritySafeCritical]
		public SettingNode(SettingNode parent, string name, STSFLAGS flags, double defvalue)
        {
            this.name = "";
            IntPtr handle = IntPtr.Zero;

            CSDKException.Check(RecAPI.kRecSettingCreateDouble(ref handle, parent.SettingHandle, name, flags, defvalue));
            CSDKException.Check(RecAPI.kRecSettingGetName(handle, out this.name));

			this.settingID = parent.settingID;
		}

		/// <summary>
		/// Creates setting node with string value
		/// </summary>
		/// <param name="parent">Parent setting node</param>
		/// <param name="name">Setting node name</param>
		/// <param name="flags">User Setting flags. Please see STSFLAGS.</param>
		/// <param name="defvalue">Default node value</param>
        /// <param name="unicode">Indicates that string value type is Unicode</param>
        [SecuritySafeCritical]
        public SettingNode(SettingNode parent, string name, STSFLAGS flags, string defvalue, bool unicode = true)
        {
            this.name = "";
            IntPtr handle = IntPtr.Zero;

            if (unicode)
            {
                CSDKException.Check(RecAPI.kRecSettingCreateUString(ref handle, parent.SettingHandle, name, flags, defvalue));
            }
            else
            {
                CSDKException.Check(RecAPI.kRecSettingCreateString(ref handle, parent.SettingHandle, name, flags, defvalue));
            }
            CSDKException.Check(RecAPI.kRecSettingGetName(handle, out this.name));

			this.settingID = parent.settingID;
		}

		/// <summary>
		/// Creates setting node with enum value
		/// </summary>
		/// <param name="parent">Parent setting node</param>
		/// <param name="name">Setting node name</param>
		/// <param name="flags">User Setting flags. Please see STSFLAGS.</param>
		/// <param name="defvalue">Default node value</param>
		[SecuritySafeCritical]
        public SettingNode(SettingNode parent, string name, STSFLAGS flags, Enum defvalue)
        {
            this.name = "";
            IntPtr handle = IntPtr.Zero;
            
            // Builds the symbol table for the native enum setting from every value defined on the
            // enum type of defvalue. For an enum with A = 0 and B = 5, the table is (0, "A") and
            // (5, "B"). Convert.ToInt32 throws OverflowException for a member value outside the
            // int range.
            System.Array values = Enum.GetValues(defvalue.GetType());
            SEnumTypeElement[] enums = new SEnumTypeElement[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                object val = values.GetValue(i);
                enums[i].val = Convert.ToInt32(val);
                enums[i].id = val.ToString();
            }

            // Convert.ToInt32 takes the numeric value of the default, whatever the enum's
            // underlying type is. That value is expected to match one of the table entries built
            // above.
            CSDKException.Check(RecAPI.kRecSettingCreateInt(out handle, STSTYPES.kRecSTSEnum, parent.SettingHandle, name, flags, Convert.ToInt32(defvalue), enums));
            CSDKException.Check(RecAPI.kRecSettingGetName(handle, out this.name));

			this.settingID = parent.settingID;
		}
        
		/// <summary>
		/// Creates setting node with integer array value
		/// </summary>
		/// <param name="parent">Parent setting node</param>
		/// <param name="name">Setting node name</param>
		/// <param name="flags">User Setting flags. Please see STSFLAGS.</param>
		/// <param name="defvalues">Integer array of default node values</param>
		[SecuritySafeCritical]
		public SettingNode(SettingNode parent, string name, STSFLAGS flags, int[] defvalues)
        {
            this.name = "";
            IntPtr handle = IntPtr.Zero;

            CSDKException.Check(RecAPI.kRecSettingCreateIntArray(ref handle, STSTYPES.kRecSTSIntArray, parent.SettingHandle, name, flags, defvalues, null));
            CSDKException.Check(RecAPI.kRecSettingGetName(handle, out this.name));

			this.settingID = parent.settingID;
		}

		/// <summary>
		/// Creates setting node with boolean array value
		/// </summary>
		/// <param name="parent">Parent setting node</param>
		/// <param name="name">Setting node name</param>
		/// <param name="flags">User Setting flags. Please see STSFLAGS.</param>
		/// <param name="defvalues">Boolean array of default node values</param>
		[SecuritySafeCritical]
		public SettingNode(SettingNode parent, string name, STSFLAGS flags, bool[] defvalues)
        {
            this.name = "";
            IntPtr handle = IntPtr.Zero;

            // Each flag is flattened to 1 or 0 before the call. For example, { true, false, true }
            // is passed as { 1, 0, 1 }.
            CSDKException.Check(RecAPI.kRecSettingCreateIntArray(ref handle, STSTYPES.kRecSTSBoolArray, parent.SettingHandle, name, flags, defvalues.Select(element => element ? 1 : 0).ToArray(), null));
            CSDKException.Check(RecAPI.kRecSettingGetName(handle, out this.name));

			this.settingID = parent.settingID;
		}

		/// <summary>
		/// Creates setting node with double array value
		/// </summary>
		/// <param name="parent">Parent setting node</param>
		/// <param name="name">Setting node name</param>
		/// <param name="flags">User Setting flags. Please see STSFLAGS.</param>
		/// <param name="defvalues">Double array of default node values</param>
		[SecuritySafeCritical]
		public SettingNode(SettingNode parent, string name, STSFLAGS flags, double[] defvalues)
        {
            this.name = "";
            IntPtr handle = IntPtr.Zero;

            CSDKException.Check(RecAPI.kRecSettingCreateDoubleArray(out handle, parent.SettingHandle, name, flags, defvalues));
            CSDKException.Check(RecAPI.kRecSettingGetName(handle, out this.name));

			this.settingID = parent.settingID;
		}

		/// <summary>
		/// Creates setting node with enum array value
		/// </summary>
		/// <param name="parent">Parent setting node</param>
		/// <param name="name">Setting node name</param>
		/// <param name="flags">User Setting flags. Please see STSFLAGS.</param>
		/// <param name="defvalues">Array of enums defining default node values</param>
		[SecuritySafeCritical]
        public SettingNode(SettingNode parent, string name, STSFLAGS flags, Enum[] defvalues)
        {
            this.name = "";
            IntPtr handle = IntPtr.Zero;

            // The symbol table is taken only from the type of the first element. An empty array
            // throws IndexOutOfRangeException here, before any native call, and the other elements
            // are assumed to share that enum type.
            System.Array values = Enum.GetValues(defvalues[0].GetType());
            SEnumTypeElement[] enums = new SEnumTypeElement[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                object val = values.GetValue(i);
                enums[i].val = Convert.ToInt32(val);
                enums[i].id = val.ToString();
            }

            // (int)(object) unboxes each element. This succeeds only when the enum's underlying
            // type is int; any other underlying type throws InvalidCastException. The single-enum
            // constructor uses Convert.ToInt32 instead.
            CSDKException.Check(RecAPI.kRecSettingCreateIntArray(ref handle, STSTYPES.kRecSTSEnumArray, parent.SettingHandle, name, flags, defvalues.Select(element => (int)(object)element).ToArray(), enums));
            CSDKException.Check(RecAPI.kRecSettingGetName(handle, out this.name));

			this.settingID = parent.settingID;
		}

		/// <summary>
		/// Creates setting node with set of booleans value
		/// </summary>
		/// <param name="parent">Parent setting node</param>
		/// <param name="name">Setting node name</param>
		/// <param name="flags">User Setting flags. Please see STSFLAGS.</param>
		/// <param name="type">Enum type for index of set of Boolean</param>
		/// <param name="defvalues">Boolean array of default node values</param>
		[SecuritySafeCritical]
        public SettingNode(SettingNode parent, string name, STSFLAGS flags, Type type, bool[] defvalues)
        {
            this.name = "";
            IntPtr handle = IntPtr.Zero;
            
            // type must be an enum type, otherwise Enum.GetValues throws ArgumentException. Its
            // members name the positions of the boolean set.
            System.Array values = Enum.GetValues(type);
            SEnumTypeElement[] enums = new SEnumTypeElement[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                object val = values.GetValue(i);
                enums[i].val = Convert.ToInt32(val);
                enums[i].id = val.ToString();
            }

            // The values are passed by position. Element i of defvalues is the flag at index i of
            // the set, and SetOfBool later addresses those positions by the enum's numeric value.
            CSDKException.Check(RecAPI.kRecSettingCreateIntArray(ref handle, STSTYPES.kRecSTSBoolSet, parent.SettingHandle, name, flags, defvalues.Select(element => element ? 1 : 0).ToArray(), enums));
            CSDKException.Check(RecAPI.kRecSettingGetName(handle, out this.name));

            this.settingID = parent.settingID;
		}

        /// <summary>
        /// The node keeps only its name and settingID, never a handle. Every member below calls
        /// this getter, so each access looks the handle up again by name. If the setting was
        /// renamed or deleted after construction, the next access fails through CSDKException.Check
        /// instead of using a stale handle.
        /// </summary>
        internal IntPtr SettingHandle
        {
            [SecuritySafeCritical]
            get 
            {
                IntPtr handle = IntPtr.Zero;
                CSDKException.Check(RecAPI.kRecSettingGetHandle(this.name, out handle));
                return handle;
            }
        }
        
		/// <summary>
		/// Returns setting flags
		/// </summary>
		/// <returns>Setting flags. See STSFLAGS.</returns>
        public STSFLAGS Flags
        {
            [SecuritySafeCritical]
            get
            {
                STSFLAGS flags = 0;
                // The handle is resolved once and reused for every flag query in the loop, instead
                // of one lookup per flag.
                IntPtr handle = this.SettingHandle;

                // Each value defined on STSFLAGS is asked about separately, and the set ones are
                // ORed together. A zero-valued member, if defined, adds nothing. The result holds
                // only bits that appear among the defined members.
                foreach (STSFLAGS value in Enum.GetValues(typeof(STSFLAGS)))
                {
                    bool set = false;
                    CSDKException.Check(RecAPI.kRecSettingIsFlagSet(handle, value, ref set));
                    if (set)
                        flags |= value;
                }
                return flags;
            }
        }

		/// <summary>
		/// Returns whether setting node exists
		/// </summary>
		/// <returns>true if setting exists. Otherwise returns false.</returns>
        public bool HasSetting
        {
            [SecuritySafeCritical]
            get
            {
                bool has = false;
                CSDKException.Check(RecAPI.kRecSettingHasSetting(this.SettingHandle, ref has));
                return has;
            }

        }

		/// <summary>
		/// Returns type of setting node. See STSTYPES.
		/// </summary>
        public STSTYPES Type
        {
            [SecuritySafeCritical]
            get
            {
                STSTYPES type = 0;

                CSDKException.Check(RecAPI.kRecSettingGetType(this.SettingHandle, ref type));
                return type;
            }

        }

		/// <summary>
		/// Returns name of setting node.
		/// </summary>
        public string Name
        {
            [SecuritySafeCritical]
            get
            {
                string name = null;

                CSDKException.Check(RecAPI.kRecSettingGetName(this.SettingHandle, out name));
                return name;
            }

        }

		/// <summary>
		/// Saves setting and all his subnodes to the .ini file.
		/// </summary>
		/// <param name="filename">FileName of .ini file</param>
		/// <param name="saveall">Specifies whether to save all settings(including default) if it is true. Otherwise store all but the values at its default value.</param>
		/// <param name="append">Specifies (if true) that the settings will be appended to the end of the file if the file exists.</param>
        [SecuritySafeCritical]
        public void Save(string filename, bool saveall, bool append)
        {
            // Save, IsDefault, SetToDefault and the value getters and setters pass settingID along
            // with the handle. The value read or written therefore belongs to this node's setting
            // collection.
            CSDKException.Check(RecAPI.kRecSettingSave(this.settingID, this.SettingHandle, filename, saveall, append));
        }

		/// <summary>
		/// Enumerates the child setting nodes of setting node.
		/// </summary>
		/// <returns>Root setting node's enumeration interface</returns>
        public IEnumerator GetEnumerator()
        {
            return this.Nodes.GetEnumerator();
        }

		/// <summary>
		/// Provides access to child setting nodes of setting node.
		/// </summary>
        public SettingNode this[string name]
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr handle = IntPtr.Zero;
                // The child is looked up relative to this node's handle. The returned node shares
                // this node's settingID and stores the name read back from the child handle.
                CSDKException.Check(RecAPI.kRecSettingGetHandle(this.SettingHandle, name , out handle));
                return new SettingNode(handle, this.settingID);
            }
        }

		/// <summary>
		/// Returns the original setting node from which this setting node was cloned.
		/// </summary>
        public SettingNode CloneOrigin
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr handle = IntPtr.Zero;
                // The origin is wrapped with this node's settingID, not with any collection id of
                // its own.
                CSDKException.Check(RecAPI.kRecSettingGetCloneOrigin(this.SettingHandle, ref handle));
                return new SettingNode(handle, this.settingID);
            }
        }

		/// <summary>
		/// Creates a clone of the setting node with the name value
		/// </summary>
		/// <param name="name">Setting node name</param>
        [SecuritySafeCritical]
        public void Clone(string name)
        {
            // The clone is created natively and no node is returned for it.
            CSDKException.Check(RecAPI.kRecSettingClone(this.SettingHandle, name));
           
        }

		/// <summary>
		/// Deletes setting node and all his children or only simple setting node.
		/// </summary>
		/// <param name="wholesubtree">If true, deletes all child setting nodes in addition to node, otherwise deletes just the node.</param>
        [SecuritySafeCritical]
        public void Delete(bool wholesubtree)
        {        
            // kRecSettingDeleteSubtree removes the children too. After either call, every member
            // that resolves SettingHandle by this node's name is expected to fail.
            if (wholesubtree)                
                CSDKException.Check(RecAPI.kRecSettingDeleteSubtree(this.SettingHandle));
            else
                CSDKException.Check(RecAPI.kRecSettingDelete(this.SettingHandle));
                
        }

		/// <summary>
		/// Copies value of setting node of setting collection named ‘this’ in setting collection settingTo.
		/// </summary>
		/// <param name="collectionto">Setting collection argument</param>		
		/// <param name="wholesubtree">If true the copies all child setting nodes in addition to node, otherwise copies just the node.</param>
        [SecuritySafeCritical]
        public void Copy(SettingCollection collectionto, bool wholesubtree)
        {
            // This node's settingID names the source collection, and collectionto.settingID names
            // the destination.
            CSDKException.Check(RecAPI.kRecSettingCopyValues(this.SettingHandle, this.settingID, collectionto.settingID, wholesubtree));
        }

		/// <summary>
		/// Determines whether value of setting node is the default value.
		/// </summary>
		/// <returns>True if the value of setting node has default value. Otherwise returns false.</returns>
        public bool IsDefault
        {
            [SecuritySafeCritical]
            get 
            {
                // The initial true is never returned on failure, because Check throws before the
                // return.
                bool isDef = true;
                CSDKException.Check(RecAPI.kRecSettingIsDefault(this.settingID, this.SettingHandle, ref isDef));
                return isDef;
            }

        }
        
		/// <summary>
		/// Sets value of setting node to a default value.
		/// </summary>
		/// <param name="recursive">Specifies whether to set the default value recursively or for selected node.</param>
		/// <param name="alsoinclones">Specifies whether to set the default value only for selected node or along with clone setting nodes as well.</param>
        [SecuritySafeCritical]
		public void SetToDefault(bool recursive, bool alsoinclones = false)
		{ 
            // With alsoinclones set, the PlusC variant also resets the clone setting nodes.
            // Otherwise only this node, or its subtree when recursive is set, is reset.
            if (alsoinclones == true)
                CSDKException.Check(RecAPI.kRecSettingSetToDefaultPlusC(this.settingID, this.SettingHandle, recursive));
            else
                CSDKException.Check(RecAPI.kRecSettingSetToDefault(this.settingID, this.SettingHandle, recursive));
                    
        }

        /// <summary>
		/// Returns a symbolic value if it exists, otherwise returns a numeric value.
		/// </summary>
        public string SymbolicValue
        {
            [SecuritySafeCritical]
            get
            {
                String value = null;
                CSDKException.Check(RecAPI.kRecSettingGetSymbolic(this.settingID, this.SettingHandle, out value));
                return value;
            }
        }

		/// <summary>
		/// Returns integer type of setting value.
		/// </summary>
        public int IntValue
        {
            [SecuritySafeCritical]
            get
            {
                int value = 0;            
                CSDKException.Check(RecAPI.kRecSettingGetInt(this.settingID, this.SettingHandle, ref value));
                return value;
            }
            [SecuritySafeCritical]
            set
            {
                CSDKException.Check(RecAPI.kRecSettingSetInt(this.settingID, this.SettingHandle, value));
            }
        }

    	/// <summary>
		/// Returns default integer type of setting value.
		/// </summary>
        public int DefaultIntValue
        {
            [SecuritySafeCritical]
            get
            {
                int value = 0;        
                // The default getters pass no settingID, so a default value does not depend on the
                // setting collection.
                CSDKException.Check(RecAPI.kRecSettingGetIntDefault(this.SettingHandle, ref value));
                return value;
            }
        }

        /// <summary>
		/// Boolean type of setting value.
		/// </summary>
        public bool BoolValue
        {
            [SecuritySafeCritical]
            get
            {
                int value = 0;
                CSDKException.Check(RecAPI.kRecSettingGetInt(this.settingID, this.SettingHandle, ref value));
                // Any non-zero stored integer reads as true, not only 1.
                if (value != 0)
                    return true;
                else
                    return false;
            }

            [SecuritySafeCritical]
            set
            {
                CSDKException.Check(RecAPI.kRecSettingSetInt(this.settingID, this.SettingHandle, value ? 1 : 0));
            }
        }

		/// <summary>
		/// Default Boolean type of setting value.
		/// </summary>
        public bool DefaultBoolValue
        {
            [SecuritySafeCritical]
            get
            {
                int value = 0;
                CSDKException.Check(RecAPI.kRecSettingGetIntDefault(this.SettingHandle, ref value));
                if (value != 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
		/// Returns double type of setting value.
		/// </summary>
        public double DoubleValue
        {
            [SecuritySafeCritical]
            get
            {
                double value = 0.0;
                CSDKException.Check(RecAPI.kRecSettingGetDouble(this.settingID, this.SettingHandle, ref value));
                return value;
            }
            [SecuritySafeCritical]
            set
            {
                CSDKException.Check(RecAPI.kRecSettingSetDouble(this.settingID, this.SettingHandle, value));
            }
		}

        /// <summary>
		/// Returns default double type of setting value.
		/// </summary>
        public double DefaultDoubleValue
        {
            [SecuritySafeCritical]
            get
            {
                double value = 0.0;
                CSDKException.Check(RecAPI.kRecSettingGetDoubleDefault(this.SettingHandle, ref value));
                return value;
            }
        }

        /// <summary>
		/// Returns string type of setting value depends of setting node type.
		/// </summary>
        public string StringValue 
        {
            [SecuritySafeCritical]
            get
            {
                String value = null;
                
                // Only kRecSTSString uses the narrow string calls. Every other type, including
                // non-string types, goes through the Unicode calls. Reading Type costs an extra
                // handle lookup and native call on each access.
                if (Type == STSTYPES.kRecSTSString)
                    CSDKException.Check(RecAPI.kRecSettingGetString(this.settingID, this.SettingHandle, out value));
                else
                    CSDKException.Check(RecAPI.kRecSettingGetUString(this.settingID, this.SettingHandle, out value));

                return value;
            }
            [SecuritySafeCritical]
            set
            {
                // The setter picks the same narrow or Unicode call as the getter, so a value
                // written here round-trips through StringValue.
                if (Type == STSTYPES.kRecSTSString)
                    CSDKException.Check(RecAPI.kRecSettingSetString(this.settingID, this.SettingHandle, value));
                else
                    CSDKException.Check(RecAPI.kRecSettingSetUString(this.settingID, this.SettingHandle, value));
            }
		}

        /// <summary>
		/// Returns default string type of setting value depends of setting node type.
		/// </summary>
		public string DefaultStringValue
        {
            [SecuritySafeCritical]
            get
            {
                String value = null;

                if (Type == STSTYPES.kRecSTSString)
                    CSDKException.Check(RecAPI.kRecSettingGetStringDefault(this.SettingHandle, out value));
                else
                    CSDKException.Check(RecAPI.kRecSettingGetUStringDefault(this.SettingHandle, out value));

                return value;
            }
		}

		/// <summary>
		/// Sets the enum value of setting.
		/// </summary>
		public Enum EnumValue
		{
			[SecuritySafeCritical]
			set
			{
				// EnumValue can only be written. The numeric value of the enum is stored as a
				// plain integer, and Convert.ToInt32 throws OverflowException for a value outside
				// the int range.
				CSDKException.Check(RecAPI.kRecSettingSetInt(this.settingID, this.SettingHandle, Convert.ToInt32(value)));
			}
		}

        /// <summary>
		/// Returns an array of integer type of setting value.
		/// </summary>
        public int[] IntArrayValue
        {
            [SecuritySafeCritical]
            get
            {
                Int32[] value = null;
                CSDKException.Check(RecAPI.kRecSettingGetIntArray(this.settingID, this.SettingHandle, out value));
                return value;
            }
            [SecuritySafeCritical]
            set
            {
                CSDKException.Check(RecAPI.kRecSettingSetIntArray(this.settingID, this.SettingHandle, value));
            }
		}

        /// <summary>
		/// Returns an array of default integer type of setting value.
		/// </summary>
        public int[] DefaultIntArrayValue
        {
            [SecuritySafeCritical]
            get
            {
                Int32[] value = null;
                CSDKException.Check(RecAPI.kRecSettingGetIntArrayDefault(this.SettingHandle, out value));
                return value;
            }          
        }

        /// <summary>
		/// Returns an array of Boolean type of setting value.
		/// </summary>
        public bool[] BoolArrayValue
        {
            [SecuritySafeCritical]
            get
            {
                Int32[] ints = null;
                CSDKException.Check(RecAPI.kRecSettingGetIntArray(this.settingID, this.SettingHandle, out ints));
                // Each element maps to true when non-zero. The result is a new array, so changing
                // it does not change the setting.
                return ints.Select(element => element == 0 ? false : true).ToArray();
            }
            [SecuritySafeCritical]
            set
            {
                // A null value throws ArgumentNullException from Select before the native call.
                CSDKException.Check(RecAPI.kRecSettingSetIntArray(this.settingID, this.SettingHandle, value.Select(element => element ? 1 : 0).ToArray()));
            }
		}

        /// <summary>
		/// Returns an array of default Boolean type of setting value.
		/// </summary>
        public bool[] DefaultBoolArrayValue
        {
            [SecuritySafeCritical]
            get
            {
                Int32[] ints = null;
                CSDKException.Check(RecAPI.kRecSettingGetIntArrayDefault(this.SettingHandle, out ints));
                return ints.Select(element => element == 0 ? false : true).ToArray();
            }          
        }

        /// <summary>
		/// Returns an array of double type of setting value.
		/// </summary>
        public double[] DoubleArrayValue
        {
            [SecuritySafeCritical]
            get
            {
                Double[] value = null;
                CSDKException.Check(RecAPI.kRecSettingGetDoubleArray(this.settingID, this.SettingHandle, out value));
                return value;
            }
            [SecuritySafeCritical]
            set
            {
                CSDKException.Check(RecAPI.kRecSettingSetDoubleArray(this.settingID, this.SettingHandle, value));
            }
		}

        /// <summary>
		/// Returns an array of default double type of setting value.
		/// </summary>
        public double[] DefaultDoubleArrayValue
        {
            [SecuritySafeCritical]
            get
            {
                double[] value = null;
                CSDKException.Check(RecAPI.kRecSettingGetDoubleArrayDefault(this.SettingHandle, out value));
                return value;
            }
        }

		/// <summary>
		/// Sets an array of enum value of setting.
		/// </summary>
		public Enum[] EnumArrayValue
		{
            [SecuritySafeCritical]
            set
			{
                // The same unboxing rule applies as in the enum array constructor: only enums with
                // an int underlying type convert without InvalidCastException.
                CSDKException.Check(RecAPI.kRecSettingSetIntArray(this.settingID, this.SettingHandle, value.Select(element => (int)(object)element).ToArray()));
			}
		}
		/// <summary>
		/// Accessor to the individual values in an array over one setting.
		/// <para>IntArray is used to get an array over object int.</para>
		///     Example:  setting.IntArray[0] = 4;.
		/// </summary>
		public ArrayOfInt IntArray
		{
			[SecuritySafeCritical]
			get 
			{
				// A new accessor is returned on every call. It holds only this node, and each
				// indexer access resolves the handle again, so it always reflects the current
				// native state.
				return new ArrayOfInt(this);
			}
		}

		/// <summary>
		/// Accessor to the individual values in an array over one setting.
		/// <para>BoolArray is used to get an array over object bool.</para>
		///     Example:  setting.BoolArray[0] = false;.
		/// </summary>
		public ArrayOfBool BoolArray
		{
			[SecuritySafeCritical]
			get
			{
				return new ArrayOfBool(this);
			}
		}

		/// <summary>
		/// Accessor to the individual values in an array over one setting.
		/// <para>DoubleArray is used to get an array over object double.</para>
		///    Example:  setting.DoubleArray[0] = 2547.82;. 
		/// </summary>
        public ArrayOfDouble DoubleArray
        {
			[SecuritySafeCritical]
			get
			{
				return new ArrayOfDouble(this);
			}
        }

		/// <summary>
		/// Accessor to the individual values in an array over one setting.
		/// <para>EnumArray is used to get an array over object enum.</para>
		///    Example:  setting.EnumArray[0] = enumVal;.
		/// </summary>
        public ArrayOfEnum EnumArray
        {
			[SecuritySafeCritical]
			get
			{
				return new ArrayOfEnum(this);
			}
        }		

		/// <summary>
		/// Accessor to the individual values in set of Boolean value.
		/// <para>BoolSet is used to get an set of Boolean over enum.</para>
		///    Example:  setting.BoolSet[enumVal] = false;.
		/// </summary>
		public SetOfBool BoolSet
		{
			[SecuritySafeCritical]
			get
			{
				return new SetOfBool(this);
			}
		}
		/// <summary>
		/// Accessor to the enum descriptions of setting node. 
		/// </summary>
		/// <example> Acces to the enum descriptions of setting node. 
		/// <code language="C#">
		///<![CDATA[
		///var descriptor = setting.Enums;
		///int count = descriptor.Count;
		///for (int i = 0; i < count; i++)
		///Console.WriteLine(descriptor[i].id + " " + descriptor[i].val);
		/// 
		/// foreach (var descr in descriptor)
		///Console.WriteLine(descr.id + " " + descr.val);
		///]]>
		/// </code>
		/// </example>
		public EnumDescriptor Enums
		{
			[SecuritySafeCritical]
			get
			{
				return new EnumDescriptor(this);
			}
		}

		/// <summary>
		/// Provides access to single values in an array over one setting node. 
		/// </summary>
		public class Array
		{
            /// <summary>
            /// Base for the per-element accessors. It holds the owning node, and every access
            /// resolves the handle through that node, so the accessor holds no native state of its
            /// own.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]            
            internal SettingNode parent;

            [SecuritySafeCritical]
            internal Array(SettingNode node)
            {
                this.parent = node;
            }

            /// <summary>
            /// Size of array in individual setting.
            /// </summary>
            public int Size
            {
                [SecuritySafeCritical]
                get
                {
                    int size = 0;
                    // The size is read natively on each call. The element indexers check indices
                    // only through the native result passed to CSDKException.Check.
                    CSDKException.Check(RecAPI.kRecSettingGetSizeOfArray(parent.SettingHandle, out size));
                    return size;
                }
            }

            [SecuritySafeCritical]
            private void SetToDefaultAt(int index)
            {
                CSDKException.Check(RecAPI.kRecSettingSetArrayToDefaultAt(parent.settingID, this.parent.SettingHandle, index));
            }
		}

		/// <summary>
		/// Provides access to single values in an array of integer.
		/// </summary>
		public class ArrayOfInt : Array
		{
            [SecuritySafeCritical]
            internal ArrayOfInt(SettingNode node)
                : base(node)
            {
            }

			/// <summary>
			/// Provides access to single integer values in an array over one setting node.
			/// </summary>
			/// <example>This sample sets a single value in an array of integer values. 
			/// <code language="C#">
			///<![CDATA[
			///setting.IntArray[0] = 4;
			///Console.WriteLine(setting.IntArray[0]); // prints out 4
			///]]>
			/// </code>
			/// </example>
			/// <param name="index">Index of interested array member</param>
            public int this[int index]
            {
                [SecuritySafeCritical]
                get
                {
                    int value = 0;
                    // Reads a single element without copying the whole array, unlike
                    // IntArrayValue.
                    CSDKException.Check(RecAPI.kRecSettingGetIntArrayAt(parent.settingID, parent.SettingHandle, index, ref value));
                    return value;
                }
                [SecuritySafeCritical]
                set
                {
                    CSDKException.Check(RecAPI.kRecSettingSetIntArrayAt(parent.settingID, parent.SettingHandle, index, value));
                }
            }

			/// <summary>
			/// Returns the default value in an array over one setting.
			/// </summary>
			/// <param name="index">Index of interested array member</param>
			/// <returns>Default value of setting</returns>
			[SecuritySafeCritical]
            public int DefaultAt(int index)
            {
                int value = 0;
                CSDKException.Check(RecAPI.kRecSettingGetIntArrayDefaultAt(this.parent.SettingHandle, index, ref value));
                return value;
            }
		}

		/// <summary>
		/// Provides access to single values in an array of Booleans.
		/// </summary>
		public class ArrayOfBool : Array
		{
            [SecuritySafeCritical]
            internal ArrayOfBool(SettingNode node)
                : base(node)
            {
            }
		
			/// <summary>
			/// Provides access to single bool values in an array over one setting node.
			/// </summary>
			/// <example>This sample sets a single value in an array of boolean values. 
			/// <code language="C#">
			///<![CDATA[
			///setting.BoolArray[0] = false;
			///Console.WriteLine(setting.BoolArray[0]); // prints out False
			///]]>
			/// </code>
			/// </example>
			/// <param name="index">Index of interested array member</param>
            public bool this[int index]
            {
                [SecuritySafeCritical]
                get
                {
                    int value = 0;
                    CSDKException.Check(RecAPI.kRecSettingGetIntArrayAt(parent.settingID, parent.SettingHandle, index, ref value));
                    // Like BoolValue, any non-zero element reads as true.
                    if (value != 0)
                        return true;
                    else
                        return false;
                }
                [SecuritySafeCritical]
                set
                {
                    CSDKException.Check(RecAPI.kRecSettingSetIntArrayAt(parent.settingID, parent.SettingHandle, index, value ? 1 : 0));
                }
            }

			/// <summary>
			/// Returns the default value in an array over one setting.
			/// </summary>
			/// <param name="index">Index of interested array member</param>
			/// <returns>Default value of setting</returns>
			[SecuritySafeCritical]
            public bool DefaultAt(int index)
            {
                int value = 0;
                CSDKException.Check(RecAPI.kRecSettingGetIntArrayDefaultAt(this.parent.SettingHandle, index, ref value));
                if (value != 0)
                    return true;
                else
                    return false;
            }
		}

		/// <summary>
		/// Provides access to single values in an array of doubles.
		/// </summary>
		public class ArrayOfDouble : Array
		{
			[SecuritySafeCritical]
			internal ArrayOfDouble(SettingNode node)
				: base(node)
			{
			}
		
			/// <summary>
			/// Provides access to single double values in an array over one setting node.
			/// </summary>
			/// <example>This sample sets a single value in an array of double values. 
			/// <code language="C#">
			///<![CDATA[
			///setting.DoubleArray[0] = 2547.82;
			///Console.WriteLine(setting.DoubleArray[0]); // prints out 2547.82
			///]]>
			/// </code>
			/// </example>
			/// <param name="index">Index of interested array member</param>
			public double this[int index]
			{
				[SecuritySafeCritical]
				get
				{
					double value = 0.0;
					CSDKException.Check(RecAPI.kRecSettingGetDoubleArrayAt(parent.settingID, parent.SettingHandle, index, ref value));
					return value;
				}
				[SecuritySafeCritical]
				set
				{
					CSDKException.Check(RecAPI.kRecSettingSetDoubleArrayAt(parent.settingID, parent.SettingHandle, index, value));
				}
			}

			/// <summary>
			/// Returns the default double value in an array over one setting.
			/// </summary>
			/// <param name="index">Index of interested array member</param>
			/// <returns>Default double value of setting</returns>
			[SecuritySafeCritical]
			public double DefaultAt(int index)
			{
				double value = 0.0;
				CSDKException.Check(RecAPI.kRecSettingGetDoubleArrayDefaultAt(this.parent.SettingHandle, index, ref value));
				return value;
			}
		}

		/// <summary>
		/// Provides access to single enum values in an array over one setting node.
		/// </summary>
        public class ArrayOfEnum : Array
        {
            [SecuritySafeCritical]
            internal ArrayOfEnum(SettingNode node)
                : base(node)
            {
            }
		
			/// <summary>
			/// Sets a single enum value in an array over one setting node.
			/// </summary>
            /// <param name="index">Index of interested array member</param>
			public Enum this[int index]
			{
				[SecuritySafeCritical]
				set
				{
					// This indexer can only be written. The enum's numeric value, taken by
					// Convert.ToInt32, is stored as the element.
					CSDKException.Check(RecAPI.kRecSettingSetIntArrayAt(parent.settingID, parent.SettingHandle, index, Convert.ToInt32(value)));
				}
			}
        }

		/// <summary>
		/// Provides access to the set of boolean values as an array over one setting node. 
		/// <para>An array over enum type is accessed through object of this class.</para>
		/// </summary>       
		/// <example>Sets and reads a single value of the set.
		/// <code language="C#">
		///<![CDATA[
		///setting.BoolSet[enumVal] = false;
		///Console.WriteLine(setting.BoolSet[enumVal]); // prints out False
		///]]>
		/// </code>
		/// </example>
        public class SetOfBool : Array
        {
            [SecuritySafeCritical]
            internal SetOfBool(SettingNode node)
                : base(node)
            {
            }

			/// <summary>
			/// Provides access to single values in an array over one setting node.
			/// </summary>
			/// <param name="index">Index of interested array member</param>
            public bool this[Enum index]
            {
                [SecuritySafeCritical]
                get
                {
                    int value = 0;
                    // The enum's numeric value is used as the array position. For example, a
                    // member with value 3 addresses element 3, so member values need to be valid
                    // positions in the set.
                    CSDKException.Check(RecAPI.kRecSettingGetIntArrayAt(parent.settingID, parent.SettingHandle, Convert.ToInt32(index), ref value));
                    if (value != 0)
                        return true;
                    else
                        return false;
                }
                [SecuritySafeCritical]
                set
                {
                    CSDKException.Check(RecAPI.kRecSettingSetIntArrayAt(parent.settingID, parent.SettingHandle, Convert.ToInt32(index), value ? 1 : 0));
                }
            }

			/// <summary>
			/// Returns the default value in an array over one setting.
			/// </summary>
			/// <param name="index">Index of interested array member</param>
			/// <returns>Default value of Boolean index</returns>
			[SecuritySafeCritical]
            public bool DefaultAt(Enum index)
            {
                int value = 0;
                // The default is read by the same position rule as the indexer, and it is not tied
                // to a setting collection.
                CSDKException.Check(RecAPI.kRecSettingGetIntArrayDefaultAt(this.parent.SettingHandle, Convert.ToInt32(index), ref value));
                if (value != 0)
                    return true;
                else
                    return false;
            }

            [SecuritySafeCritical]
            private void SetToDefaultAt(Enum index)
            {
                CSDKException.Check(RecAPI.kRecSettingSetArrayToDefaultAt(parent.settingID, this.parent.SettingHandle, Convert.ToInt32(index)));
            }
        }

		/// <summary>
		/// Enum descriptor.
		/// </summary>
        public class EnumDescriptor : IEnumerable
        {
            /// <summary>
            /// A live view over the enum table of the owning node. Count and the indexer query the
            /// native setting on each use.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]            
            internal SettingNode parent;
			
            [SecuritySafeCritical]
            internal EnumDescriptor(SettingNode node)
            {
                parent = node;
            }
			
			/// <summary>
			/// Number of enum elements of the setting node.
			/// </summary>
			public int Count
			{
                // Each read is a native call, so callers that loop should read Count once.
                [SecuritySafeCritical]
				get
				{
					int count = 0;
					CSDKException.Check(RecAPI.kRecSettingGetNumberOfEnumElements(parent.SettingHandle, ref count));
					return count; 
				}
			}

			/// <summary>
			/// Returns the enum element at the given index.
			/// </summary>
			public SEnumTypeElement this[int index]
			{
                [SecuritySafeCritical]
				get
                {
                    SEnumTypeElement enumElement = new SEnumTypeElement();
                    // The identifier and value are written straight into the fields of the local
                    // struct, and a copy of that struct is returned.
                    CSDKException.Check(RecAPI.kRecSettingGetEnumElement(parent.SettingHandle, index, out enumElement.id, out enumElement.val));
                    return enumElement;
                }
            }

            /// <summary>
            /// Builds a snapshot list first, so changes to the setting made during enumeration are
            /// not seen. Count is re-read natively on every loop pass. Elements come out boxed as
            /// object, because the non-generic IEnumerator is returned.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                List<SEnumTypeElement> list = new List<SEnumTypeElement>();
                // If the native element count changes during the loop, the bound changes with it.
                for (int i = 0; i < Count; i++)                
                    list.Add(this[i]);
            
                return list.GetEnumerator() ;
            }

        }
    }
}
