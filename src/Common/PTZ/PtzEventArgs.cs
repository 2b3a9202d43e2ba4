/*
 * Event data that carries a list of PTZ preset names. The array is stored as given, so any later
 * change the sender makes to it is visible to handlers.
 */
using System;

namespace Common.PTZ
{
    public class PtzEventArgs : EventArgs
    {
        //------------------------------------------------------
        //свойства
        //------------------------------------------------------
        public string[] PresetsList { get; private set; }
        //------------------------------------------------------
        //конструкторы
        //------------------------------------------------------
        public PtzEventArgs(string[] presetsList)
        {
            PresetsList = presetsList;
        }
    }
}
