// Stand-in for the sample organizer's console plug-in, which is not part of this code: the form
// manager that DallenorComponents.xml names for the organizer. The SM-DI top form creates it when
// a sample organizer is configured and calls the two members below; it shows no organizer pages.
using System;
using System.Windows.Forms;
using Talrelor.DALLENOR;

namespace SampleOrganizer
{
    public class SampleOrganizerFormManager : IFormManager
    {
        public void Initialize(string instrumentName, Form parent, EventHandler showSystem, EventHandler showPage)
        {
        }

        public void RegisterCallbacks(ConsoleTreeView navigatorTree)
        {
        }
    }
}
