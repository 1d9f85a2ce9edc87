/*
 * Callback receiving the list of ints that identify the registers whose states changed.
 */
using System.Collections.Generic;

namespace Calbedor.Net.Classes.Exchange
{
    public delegate void RegStatesChanged(List<int> changedRegs);
}
