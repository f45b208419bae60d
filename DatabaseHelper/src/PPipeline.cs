/*
 * Holds a pipeline's name and summary text for DBHelper to insert into Pipelines; both start as
 * empty strings, and FindPipeline fills in only the name.
 */
namespace DatabaseHelper
{
    public class PPipeline
    {
        private string _pipelineName;
        private string _pipelineSum;

        public string PipelineName
        {
            get { return _pipelineName; }
            set { _pipelineName = value; }
        }
        public string PipelineSummary
        {
            get { return _pipelineSum; }
            set { _pipelineSum = value; }
        }
        public PPipeline()
        {
            PipelineName = "";
            PipelineSummary = "";
        }
        public PPipeline(string name, string summary)
            :this()
        {
            this.PipelineName = name;
            this.PipelineSummary = summary;
        }
    }
}
