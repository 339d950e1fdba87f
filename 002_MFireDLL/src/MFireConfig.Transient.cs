namespace MFireDLL
{
    using System;

    public partial class MFireConfig
    {
        internal bool DoMFire2() { throw new NotImplementedException("Issue 5: The fire is simulated over time"); }
    }
}
