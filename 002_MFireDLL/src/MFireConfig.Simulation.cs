namespace MFireDLL
{
    using System;

    public partial class MFireConfig
    {
        internal bool DoMFire1a() { throw new NotImplementedException("Issue 4: The steady state is solved"); }
        internal void DoMFire1b(MFireEngine engine) { throw new NotImplementedException("Issue 4: The steady state is solved"); }
        private unsafe void MF1_CDJUNC(int* a0, int* a1, int* j, int mode) { throw new NotImplementedException("Issue 4: The steady state is solved"); }
    }
}
