/*
 * Holds one channel number, starting at zero, and raises a change notification through BaseModel
 * on every assignment, even when the value is unchanged.
 */
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.DorriLix.Model
{
    public class SMeshMCUModel : BaseModel
    {
        public SMeshMCUModel()
        {

        }
        private int channel = 0;
        public int Channel
        {
            get { return channel; }
            set
            {
                channel = value;
                RaisePropertyChanged(() => Channel);
            }
        }
    }
}
