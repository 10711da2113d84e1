/*
 * Code-behind for a countdown display: callers set RemainingSeconds, then call Tick once per step
 * to decrement it and redraw TimerText as hours, minutes and seconds.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
namespace Player.Controls
{
    public partial class CountdownControl
    {
        public CountdownControl()
        {
            this.InitializeComponent();
        }
        public int RemainingSeconds
        {
            get;
            set;
        }
        public void Tick()
        {
            // At zero, Tick changes nothing, so the text keeps its last value.
            if (RemainingSeconds > 0)
            {
                RemainingSeconds--;
                var ts = new System.TimeSpan(0, 0, RemainingSeconds);
                // Each part of 9 or less gets the Helpers.DecryptString prefix and larger parts
                // get none. For example, 3661 seconds drops to 3660, which shows the parts 1, 1
                // and 0, each with the prefix.
                TimerText.Text = ((9 >= ts.Hours) ? Player.ServiceClasses.Helpers.DecryptString("80KVFZWviK4=") : "") + ts.Hours + ":" + ((9 >= ts.Minutes) ? Player.ServiceClasses.Helpers.DecryptString("80KVFZWviK4=") : "") + ts.Minutes + ":" + ((9 >= ts.Seconds) ? Player.ServiceClasses.Helpers.DecryptString("80KVFZWviK4=") : "") + ts.Seconds;
            }
        }
    }
}
