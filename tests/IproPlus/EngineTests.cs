/*
 * Checks that Engine.Init runs with no arguments, that TimeOut reads back what was set, and that
 * OnModuleStateChange reports the OCR module as both loading and loaded.
 */
using System;
using System.Collections.Generic;
using Galtarix.OmniPageCSDK.IproPlus;
using Xunit;

namespace Galtarix.OmniPageCSDK.Tests.IproPlus
{
    public class EngineTests
    {
        [Fact]
        public void EngineStartsWithoutLicenceKeepsAPropertyAndRaisesItsEvent()
        {
            Engine engine = new Engine();
            var changes = new List<(string Module, MODULESTATUS Status)>();
            // The handler is attached before Init so the module events raised during Init are
            // caught.
            engine.OnModuleStateChange += (path, module, status) => changes.Add((module, status));

            engine.Init();
            engine.TimeOut = 2500;

            Assert.Equal(2500, engine.TimeOut);
            Assert.Contains(("OCR", MODULESTATUS.MS_LOADING), changes);
            Assert.Contains(("OCR", MODULESTATUS.MS_LOADED), changes);
            engine.Dispose();
        }
    }
}
