// Stand-in for the acquisition host's batch objects (AAOBatchLib): one batch of samples, seen by
// the driver through three interfaces. Set and sample indices are 1-based, as in the host.
using System.Collections.Generic;

namespace AAOBatchLib
{
    public interface IAAO_BatchObj
    {
        int TotalNumSamples { get; }
        string BatchName { get; }
    }

    public interface IAAO_BatchSetObj
    {
    }

    public interface IAAO_BatchSampleObj
    {
        string get_SamplePosition(int set, int sample);
        float get_InjectionVolume(int set, int sample);
        string get_PlateCode(int set, int sample);
        string get_PlatePosition(int set, int sample);
    }

    public class AAOSample
    {
        public string SamplePosition;
        public float InjectionVolume;
        public string PlateCode;
        public string PlatePosition;
    }

    public class AAOBatch : IAAO_BatchObj, IAAO_BatchSetObj, IAAO_BatchSampleObj
    {
        private readonly List<AAOSample> samples;

        public AAOBatch(string batchName, List<AAOSample> samples)
        {
            BatchName = batchName;
            this.samples = samples;
        }

        public string BatchName { get; private set; }

        public int TotalNumSamples
        {
            get { return samples.Count; }
        }

        public string get_SamplePosition(int set, int sample) { return samples[sample - 1].SamplePosition; }
        public float get_InjectionVolume(int set, int sample) { return samples[sample - 1].InjectionVolume; }
        public string get_PlateCode(int set, int sample) { return samples[sample - 1].PlateCode; }
        public string get_PlatePosition(int set, int sample) { return samples[sample - 1].PlatePosition; }
    }
}
