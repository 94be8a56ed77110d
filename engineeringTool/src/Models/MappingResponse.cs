namespace engineeringTool.Models
{
    /// <summary>
    /// Outcome of a mapping save. status holds an (int)NormalStatus value, or -1/2/3 as the save
    /// prompt sets it. It starts at NormalStatus.FAILURE (-1), so a response that nothing
    /// touched ("nothing to save") lets the caller go on, like an answer of No.
    /// </summary>
    public class MappingResponse
    {
        public MappingResponse()
        {
            status = (int)NormalStatus.FAILURE;
        }

        public int status { get; set; }
        public string message { get; set; }
    }
}
