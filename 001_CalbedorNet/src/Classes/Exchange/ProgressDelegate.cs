/*
 * Callback reporting progress as a single float value.
 */
using System;

namespace Calbedor.Net.Classes.Exchange
{
    public delegate void ProgressDelegate(float Progress);
}
