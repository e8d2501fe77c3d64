/*
 * Declares CallFramework, a delegate with the usual sender-and-EventArgs handler shape.
 */
using System;

namespace CyvoLix
{
    public delegate void CallFramework(object sender, EventArgs e);
}
