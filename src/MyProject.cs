namespace PROG_RELAYS_v106.My
{
    /// <summary>
    /// Default form instances, as Visual Basic's My.Forms gives them: one Form2, made anew
    /// when there is none yet or the last one was closed.
    /// </summary>
    internal static class MyProject
    {
        internal static class Forms
        {
            private static PROG_RELAYS_v106.Form2 _Form2;

            internal static PROG_RELAYS_v106.Form2 Form2 {
                get {
                    if (_Form2 == null || _Form2.IsDisposed) {
                        _Form2 = new PROG_RELAYS_v106.Form2();
                    }
                    return _Form2;
                }
            }
        }
    }
}
