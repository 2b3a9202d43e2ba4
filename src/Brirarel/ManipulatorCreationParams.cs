/*
 * Immutable set of five flags that fixes how a manipulator handles moving and zooming. The
 * constructor sets each flag once, and the private setters keep it from changing afterwards.
 */
namespace Brirarel
{
    public class ManipulatorCreationParams
    {
        //------------------------------------------------------
        //свойства
        //------------------------------------------------------
        public bool SupportMoving { get; private set; }
        public bool SupportZooming { get; private set; }

        public bool StepMovingMode { get; private set; }
        public bool SupportDiagonalMoving { get; private set; }

        public bool StepZoomMode { get; private set; }
        //------------------------------------------------------
        //конструкторы
        //------------------------------------------------------
        public ManipulatorCreationParams(bool supportMoving, bool supportZooming,
                                         bool stepMovingMode, bool supportDiagonalMoving,
                                         bool stepZoomMode)
        {
            // The constructor takes its five bool arguments by position, in the same order as the
            // properties, so a swapped pair of arguments still compiles.
            SupportMoving = supportMoving;
            SupportZooming = supportZooming;
            StepMovingMode = stepMovingMode;
            SupportDiagonalMoving = supportDiagonalMoving;
            StepZoomMode = stepZoomMode;
        }
    }
}
