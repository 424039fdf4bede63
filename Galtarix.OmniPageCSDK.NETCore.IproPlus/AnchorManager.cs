using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Diagnostics.Tracing;
using System.Runtime.InteropServices.ComTypes;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus
{
}
