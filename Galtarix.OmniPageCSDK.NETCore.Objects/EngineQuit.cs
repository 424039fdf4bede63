using Galtarix.OmniPageCSDK.CAPI;

namespace Galtarix.OmniPageCSDK.Objects
{
    /// <summary>
    /// Quits the engine when it is finalized (see <see cref="Engine.ForceQuit"/>).
    /// </summary>
    internal class EngineQuit
    {
        /// <summary>
        /// Chooses RecQuitPlus over kRecQuit when the engine is quit.
        /// </summary>
        readonly bool apiplus;

        internal EngineQuit(bool apiplus)
        {
            this.apiplus = apiplus;
        }

        /// <summary>
        /// Runs on the finalizer thread, so the engine quits whenever this object is collected, not
        /// at a fixed point.
        /// </summary>
        ~EngineQuit()
        {
            if (apiplus)
            {
                RecAPIPlus.RecQuitPlus();
            }
            else
            {
                RecAPI.kRecQuit();
            }
        }
    }
}
