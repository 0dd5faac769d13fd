// Stand-in for the Xbox 360's Thread.SetProcessorAffinity, which pins a thread to one of the
// console's hardware threads. These machines have no such threads, so it does nothing.
namespace System.Threading
{
    public static class ProcessorAffinity
    {
        public static void SetProcessorAffinity(this Thread thread, int[] hardwareThreads)
        {
        }
    }
}
