/*
 * Lists a setting node's children by walking the engine's first-child and next-child calls,
 * wrapping each child handle in a SettingNode that keeps this node's settings ID.
 */
using System;
using System.Collections.Generic;
using System.Security;
using Galtarix.OmniPageCSDK.CAPI;

namespace Galtarix.OmniPageCSDK.Objects
{
	public partial class SettingNode
	{
		/// <summary>
		/// The child setting nodes, in the engine's order.
		/// </summary>
		internal List<SettingNode> Nodes
		{
			[SecuritySafeCritical]
			get
			{
				List<SettingNode> nodes = new List<SettingNode>();
				IntPtr handle = this.SettingHandle, child;
				CSDKException.Check(RecAPI.kRecSettingGetFirstChild(handle, out child));
				// A zero handle ends the walk, so a zero first child gives an empty list.
				while (child != IntPtr.Zero)
				{
					nodes.Add(new SettingNode(child, this.settingID));
					CSDKException.Check(RecAPI.kRecSettingGetNextChild(handle, child, out child));
				}
				return nodes;
			}
		}
	}
}
