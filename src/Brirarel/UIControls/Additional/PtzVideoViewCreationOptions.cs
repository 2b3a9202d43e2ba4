/*
 * Creation options for a PTZ video view. On top of the base video view settings, it carries the
 * PTZ command processor, the display size and the manipulator flags. The base constructor receives
 * a portrait flag computed from the display size (height greater than width), proportion mode Save
 * and the application's debug flag.
 */
using System.Drawing;
using Brirarel.Models;
using Brirarel.Util;

namespace Brirarel.UIControls.Additional
{
    public class PtzVideoViewCreationOptions : VideoViewCreationOptions
    {
        //------------------------------------------------------
        //свойства
        //------------------------------------------------------
        public IPtzCommandProcessor PtzProcessor { get; private set; }
        public Size DisplaySize { get; private set; }
        public ManipulatorCreationParams ManipulatorParams { get; private set; }
        //------------------------------------------------------
        //конструкторы
        //------------------------------------------------------
        public PtzVideoViewCreationOptions(RunOnUiThread runOnUiThread, Size displaySize, IPtzCommandProcessor ptzProcessor,
                                           ManipulatorCreationParams manipulatorParams)
            : base(false, runOnUiThread, SaveProportionsMode.Save, AndroidApplicationManager.Debug, displaySize.Height > displaySize.Width, false)
        {
            PtzProcessor = ptzProcessor;
            DisplaySize = displaySize;
            ManipulatorParams = manipulatorParams;
        }
    }
}
