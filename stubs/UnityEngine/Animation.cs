// Stand-in for UnityEngine's legacy Animation component (no engine here): Play starts nothing, as there is no clip data.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        // Starts the default clip; the stand-in has no clip data.
        public bool Play()
        {
            return true;
        }
    }
}
