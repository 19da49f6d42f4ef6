namespace NetworkFrame
{
    /// <summary>
    /// A task slot: the task i, its state l (TaskState), and the progress c of the target z.
    /// </summary>
    public class TaskInfo
    {
        public int i;
        public int l;
        public int c;
        public int z;
    }
}
