/*
 * Network reply type: a NetMsg that carries one list of AttElement entries, ii.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
    public class ChangeTeamLogoData : NetMsg
    {
        public List<AttElement> ii;
    }
}
