/*
 * Checks the parsing and re-gridding that the data stream depends on, using data streamed from a
 * running method. Stream runs the three-channel method and returns the named channel's raw bytes
 * together with a DataChannel built from that channel's description. The tests then check when the
 * header parses, the expected signal at each point or whole-nanometre wavelength, and the Linear
 * helpers on their own.
 */
using System;
using System.Linq;
using System.Threading;
using System.Xml;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.IInstrumentSystem;
using Xunit;

namespace Dallenor.Tests
{
    /// <summary>
    /// The rules the data streaming rests on: the channel stream parsing and the re-gridding.
    /// </summary>
    public class DataChannelTests
    {
        /// <summary>
        /// PDA runs from 200 to 230 in steps of 1.5, giving 21 points per spectrum. PDA2 starts at
        /// 200.5 and its last step that does not pass 230 is 229.
        /// </summary>
        private const string Method = "<Method><RunTime>0.1</RunTime><Channels>" +
            "<Channel Name=\"TUV\" Type=\"2D\" Rate=\"10\" Wavelength=\"230\" />" +
            "<Channel Name=\"PDA\" Type=\"3D\" Rate=\"2\" ZStart=\"200\" ZEnd=\"230\" ZStep=\"1.5\" />" +
            "<Channel Name=\"PDA2\" Type=\"3D\" Rate=\"2\" ZStart=\"200.5\" ZEnd=\"230\" ZStep=\"1.5\" /></Channels></Method>";

        private static DataChannel Stream(string channelId, out byte[] data)
        {
            InstrumentSystemClient lc = new InstrumentSystemClient();
            XmlDocument channels = new XmlDocument();
            channels.LoadXml(lc.GetChannels(Method));
            lc.Run(Method, "<RunInformation />");
            // Waits while the method runs, so several points and spectra build up before GetData
            // collects them.
            Thread.Sleep(1600);
            int count;
            lc.GetData(channelId, out count, out data);
            lc.Stop();
            lc.Stop();
            // Channel ids count from 1, so "2" selects the second Channel element, PDA.
            return new DataChannel(channels.DocumentElement.ChildNodes[int.Parse(channelId) - 1], 0.1f);
        }

        [Fact]
        public void A2DStreamParsesOnceTheHeaderIsWholeThenGivesEachPoint()
        {
            byte[] data;
            DataChannel channel = Stream("1", out data);

            // Before any bytes are appended, and again after only three, the header is incomplete
            // and ParseHeader returns false.
            Assert.False(channel.ParseHeader());
            channel.AppendData(data.Take(3).ToArray(), 3);
            Assert.False(channel.ParseHeader());
            channel.AppendData(data.Skip(3).ToArray(), data.Length - 3);
            Assert.True(channel.ParseHeader());

            Assert.Equal(DataChannel.InstrDataType.InstrData_2D_Uniform, channel.DataFormat);
            int points = channel.PointsToRead2D();
            Assert.InRange(points, 6, 8);
            for (int k = 0; k < points; k++)
                Assert.Equal((float)InstrumentSystemClient.Signal(k / 10.0, 230), channel.ReadPoint(), 6);
            Assert.Equal(0, channel.PointsToRead2D());
        }

        [Fact]
        public void A3DStreamIsRegriddedToWholeNanometres()
        {
            byte[] data;
            DataChannel channel = Stream("2", out data);
            // The last three bytes are held back, so only the first spectrum is complete and
            // re-gridding yields the 31 values from 200 to 230.
            channel.AppendData(data, data.Length - 3);
            Assert.True(channel.ParseHeader());
            Assert.Equal(DataChannel.InstrDataType.InstrData_3D_Uniform, channel.DataFormat);

            channel.InterpolateData();
            Assert.Equal(31, channel.PointsToRead3D());
            channel.AppendData(data.Skip(data.Length - 3).ToArray(), 3);
            channel.InterpolateData();

            Assert.Equal(Enumerable.Range(200, 31).Select(w => (double)w), channel.AAOSignalDataWavelengths);
            Assert.Equal(200, channel.InterpolatedSpectralStart);
            Assert.Equal(230, channel.AAOSpectralStop);
            // Once the remaining bytes are added, two spectra of 31 values give 62.
            Assert.Equal(31 * 2, channel.PointsToRead3D());
            double[] spectra = null;
            Assert.True(channel.FillInterpolatedBuffer(31 * 2, ref spectra));
            for (int s = 0; s < 2; s++)
                for (int j = 0; j < 31; j++)
                    Assert.Equal(InstrumentSystemClient.Signal(s / 2.0, 200 + j), spectra[s * 31 + j], 1e-3);
            // The buffer has been drained, so no further value can be read.
            Assert.False(channel.FillInterpolatedBuffer(1, ref spectra));
        }

        [Fact]
        public void A3DStreamStartingBetweenWholeNanometresKeepsItsLastWavelengths()
        {
            byte[] data;
            DataChannel channel = Stream("3", out data);
            channel.AppendData(data, data.Length);
            Assert.True(channel.ParseHeader());

            channel.InterpolateData();

            // From 200.5 to 229, the whole nanometres run from 201 to 229, which is 29
            // wavelengths.
            Assert.Equal(Enumerable.Range(201, 29).Select(w => (double)w), channel.AAOSignalDataWavelengths);
        }

        [Fact]
        public void LinearKeepsPointsOnTheGridAndInterpolatesBetween()
        {
            float[] output = null;
            // The slope is 10 per nanometre. Grid points 200 to 204 give 0, 10, 20, 30 and 40, and
            // 204.5 is past the last whole step.
            Linear.LineariseDatasetNoFluxPreserve(new float[] { 200, 201.5f, 203, 204.5f }, new float[] { 0, 15, 30, 45 }, 4, 1, ref output);
            Assert.Equal(new float[] { 0, 10, 20, 30, 40 }, output);

            // Input that already lies on the 1 nm grid comes back unchanged.
            Linear.LineariseDatasetNoFluxPreserve(new float[] { 200, 201, 202 }, new float[] { 5, 7, 4 }, 3, 1, ref output);
            Assert.Equal(new float[] { 5, 7, 4 }, output);

            // Halfway between 10 and 20 gives 15.
            Assert.Equal(15, Linear.InterpolateFloat(new float[] { 1, 2 }, new float[] { 10, 20 }, 1.5f, 0, 1));
        }
    }
}
