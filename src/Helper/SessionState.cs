/*
 * Carries one settable string, SessionUser, and has no logic of its own.
 */
using System; using System.Collections.Generic; using System.IO; using System.Linq; using System.Threading.Tasks;

namespace BlazorApp.Helper

{

    public class SessionState
    {
        public string SessionUser { get; set; }
    }

}
