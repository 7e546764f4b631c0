// Stand-in for the acquisition host's sample-status objects (SampleStatusServerLib), which its
// queue events hand to the driver: plain data.
using System.Collections;
using System.Collections.Generic;

namespace SampleStatusServerLib
{
    public enum SAMPLE_STATUS
    {
        IAP_SAMPLE_SUCCESS_STATUS,
        IAP_SAMPLE_FAILURE_STATUS,
        IAP_SAMPLE_UNKNOWN_STATUS
    }

    public class ChangeStatus
    {
        public SAMPLE_STATUS SampleStatus { get; set; }
    }

    public class SampleStartTime
    {
        public int SampleID { get; set; }
    }

    public class SampleInfo
    {
        public int UniqueSampleID { get; set; }
    }

    public class BatchInfo : IEnumerable
    {
        public string OwnerName { get; set; }
        public List<SampleInfo> Samples = new List<SampleInfo>();

        public IEnumerator GetEnumerator()
        {
            return Samples.GetEnumerator();
        }
    }

    public class QueueSnapshot : IEnumerable
    {
        public List<BatchInfo> Batches = new List<BatchInfo>();

        public IEnumerator GetEnumerator()
        {
            return Batches.GetEnumerator();
        }
    }
}
