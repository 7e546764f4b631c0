/*
 * Buffers one instrument channel's raw byte stream and decodes it into float samples. The
 * constructor sizes the buffers from XML channel metadata. Callers then append bytes with
 * AppendData and call ParseHeader until it returns true, which reads the binary header and moves
 * readMarker to the first data byte. 2D data is then read one float at a time with ReadPoint. 3D
 * data goes through InterpolateData, which resamples each spectrum onto integer wavelengths in
 * interpolatedData, and FillInterpolatedBuffer hands those values out in fixed-size blocks.
 */
using System;

namespace Talrelor.DALLENOR 
{
	internal class DataChannel
	{
		//****************Constants*******************
		private const int MaxHeaderSize = 70000;

		//****************Defns***********************
		public enum InstrDataType{
			InstrData_Undefined = 0,
			InstrData_2D_Uniform = 1,
			InstrData_2D_Sparse = 2,
			InstrData_3D_Uniform = 3,
			InstrData_3D_Sparse = 4
		};


		//******************members*******************
		//xml metadata
		string channelID;
		string displayName;
		string description;
		string xUnits;
		string yUnits;
		int bufferSize;
		float runtime;
		float zStartXml;
		float zEndXml;
		int	xSamplingIntervalXml;

		// Main buffer
		byte[] buffer;

		//binary metadata
		int headerLength;
		InstrDataType dataFormat;
		byte version;
		
		//2d date only
		byte isXsamplingInterval;
		int xSamplingInterval;
		float xStart;
		float xEnd;
		string xUnit;
		string yUnit;

		//3d data only
		bool zActualValuesFollow;
		bool bUseZPointsPerUnit;
		float zStart;
		float zEnd;
		string zUnit;
		float zSamplingRate;
		int zNumberOfSamples;
		float[] zValues;

		// truncated wavelength buffer
		int interpolationWriteMarker;
		int interpolationReadMarker;
		float[] interpolatedData;

		// general buffer
		int readMarker;			// the extremity of dataout
		int writeMarker;		// ..of datain

		// AAO data
		bool aaoSignalMode;

		/// <summary>
		/// Spectral start and stop are whole numbers: ParseHeader rounds zStart up and zEnd down,
		/// and InterpolateData replaces the stop with the last resampled wavelength.
		/// </summary>
		int aaoSpectralStart;
		int aaoSpectralStop;
		int aaoNumSignals;
		/// <summary>
		/// Passed as the step to LineariseDatasetNoFluxPreserve; nothing in this class changes it
		/// from 1.
		/// </summary>
		float aaoSpectralStep = 1;
		double[] aaoSignalDataWaveLengths;

		/// <summary>
		/// Integer wavelength of the first resampled point; each spectrum processed by
		/// InterpolateData overwrites it.
		/// </summary>
		int interpolatedSpectralStart;
		
		//*****************Property access**************
		public int PointsToRead2D()
		{
			// Unread bytes divided by four, truncated: 10 unread bytes give 2.5, returned as 2.
			return (int)(((float)writeMarker-(float)readMarker)/((float)sizeof(float)));
		}

		public int PointsToRead3D()
		{
			// Counts floats in interpolatedData, not bytes as the 2D count does.
			return interpolationWriteMarker - interpolationReadMarker;
		}

		
		//***********public functions*****************
		
		//append data to the end of the buffer
		public void AppendData(byte[] dataIn, int numPoints)
		{
			// numPoints counts bytes, not floats. Writing past the end of buffer throws
			// IndexOutOfRangeException, and the bytes already copied stay in place.
			for(int i=0; i < numPoints; i++)
			{
				buffer[writeMarker++] = dataIn[i];
			}
		}
				
		//read next data point and advance buffer
		public double ReadPoint()
		{
			// Reads only when four unread bytes exist; otherwise it returns -1 and readMarker
			// stays put.
			if(readMarker + sizeof(float) <= writeMarker)
			{
				readMarker = readMarker + sizeof(float);
				return(BitConverter.ToSingle(buffer, readMarker - sizeof(float)));
			}
			return -1;
		}

		// primarily for 3D data. Linearized data must be read at the same rate that data is requested.
		public bool FillInterpolatedBuffer(int numDoubles, ref double[] buf)
		{
			// The caller's array is always replaced, even when false is returned.
			buf = new double[numDoubles];
			
			// Saved so a failed read can restore the read position and leave the data for a later
			// call.
			int markStart = interpolationReadMarker;

			//Check if entire buffer can be filled
			if(interpolationReadMarker + numDoubles > interpolationWriteMarker) return false;

			for(int ii = 0; ii < numDoubles; ii++)
			{
				if(interpolationReadMarker > interpolationWriteMarker)
				{
					interpolationReadMarker = markStart;
					return false;
				}
				buf[ii] = interpolatedData[interpolationReadMarker++];
			}

			return true;
		}
		// internal use


		//make sure 1st data point is an integer. discard points before the 1st integer. this fn is required because AAO shifts all data having 
		//random 1st points to the next higher integer. Discarded data is usually 0 (as on gamma) and makes it easier for AAO to shift all 
		//sets of data to having an integer as the 1st data point

		private int InterpolateFirstPoint(float[] wavelength, float[] data, out float[] wavelengthOut, out float[] dataOut)
		{
			// For 399.3, nextIntegerWavelength is 400.
			int nextIntegerWavelength = Convert.ToInt32(Math.Ceiling(wavelength[0]));
			int i = 0;
			// Trace for wavelengths [399.3, 399.8, 400.4, …]: 399.3 and 399.8 are both at most 400
			// and not equal to it; 400.4 stops the loop with i = 2. If a sample equals 400
			// exactly, the input arrays come back unchanged together with that sample's index.
			for(; i < wavelength.Length && wavelength[i] <= nextIntegerWavelength; i++)
			{
				if(wavelength[i] == nextIntegerWavelength)
				{
					wavelengthOut = wavelength;
					dataOut = data;
					
					return i;
				}
			}

			// The output keeps samples i onward plus one new point in front: for 10 inputs and i =
			// 2, that is 9 elements.
			int newArraySize = wavelength.Length-i+1;
			wavelengthOut = new float[newArraySize];
			dataOut = new float[newArraySize];

			if( i > 0)
			{
				// Interpolates between samples i-1 and i, which lie on either side of the integer,
				// and returns i-1, the index of the last sample dropped.
				dataOut[0] = Linear.InterpolateFloat(wavelength, data, nextIntegerWavelength, i-1, i);
				wavelengthOut[0] = nextIntegerWavelength;
				
				Array.Copy(wavelength, i, wavelengthOut, 1, wavelengthOut.Length-1);
				Array.Copy(data, i, dataOut, 1, dataOut.Length-1);
				
				return i-1;
			}
			else throw new Exception("Error in InterpolateFirstPoint");		
		}
		
		//AAO needs linear wavelengths, transform nonuniform data
		public int InterpolateData()
		{
			int numPoints = 0;
			// Only 3D uniform data is resampled. It relies on ParseHeader having filled zValues
			// and zNumberOfSamples.
			if(dataFormat != InstrDataType.InstrData_3D_Uniform) return -1;

			float[] tempBuffer = new float[zNumberOfSamples];
			// Each frame is one leading float that is skipped, followed by zNumberOfSamples
			// floats. Only whole frames are consumed, so a partial frame waits for more appended
			// bytes.
			while(readMarker + sizeof(float) + zNumberOfSamples * sizeof(float) <= writeMarker)
			{
				readMarker += sizeof(float);
				for(int ii = 0; ii < zNumberOfSamples; ii++)
				{
					tempBuffer[ii] = BitConverter.ToSingle(buffer, readMarker);
					readMarker += sizeof(float);
				}

				// Resample data to nice wavelengths, intvl = 1nm
				float[] data = new float[zNumberOfSamples];
				float[] wlOut;
				float[] dataOut;

				InterpolateFirstPoint(zValues, tempBuffer, out wlOut, out dataOut);

				interpolatedSpectralStart = Convert.ToInt32(wlOut[0]);
								
				//beginning and end points must be integers

				Linear.LineariseDatasetNoFluxPreserve(wlOut, dataOut, wlOut.Length, this.aaoSpectralStep, ref data);
				
				//store wavelengths of linearised data in Double array: AAOSignalDataWavelengths
				aaoSignalDataWaveLengths =new double[data.Length];
				for (int j=0; j< aaoSignalDataWaveLengths.Length; j++)
				{
					// Output wavelengths are wlOut[0], wlOut[0]+1, and so on, one unit apart.
					aaoSignalDataWaveLengths[j] = (double)wlOut[0] + j;						
				}
				aaoSpectralStop = Convert.ToInt32(aaoSignalDataWaveLengths[aaoSignalDataWaveLengths.Length-1]);
				// Put interpolated data in interpolatedData array
				Array.Copy(data, 0, interpolatedData, interpolationWriteMarker, data.Length);
				// Spectra are appended one after another. Overflowing interpolatedData makes
				// Array.Copy throw.
				interpolationWriteMarker = interpolationWriteMarker + data.Length;
				// The return value is the point count of the last frame processed, or 0 when no
				// whole frame was available.
				numPoints = data.Length;	//return new count of points
			}
			return numPoints;
		}
		
		public int InterpolatedSpectralStart
		{
			get{return interpolatedSpectralStart;}
		}

		//local use
		//read a string from the binary header
		private int DecodeString(ref byte[] buffer, int marker, out string output)
		{
			output = String.Empty;
			// Characters are two-byte UTF-16. The loop ends when the first byte of a pair is zero,
			// and the return value points just past that two-byte terminator.
			while(buffer[marker] != 0x00)
			{
				output = output + BitConverter.ToChar(buffer, marker);
				marker = marker + 2;				//unicode char size
			}
			marker = marker + 2;
			return marker;
		}
	

		//Construct datachannel: buffer set, metadata members set, ready to acquire data
		public DataChannel(System.Xml.XmlNode xmlIn, float runtimeIn)
		{
			runtime = runtimeIn;

			// Each lookup throws if the element is missing, because the indexer then returns null.
			channelID = xmlIn[@"ChannelID"].InnerText;
			xSamplingInterval = Convert.ToInt32(xmlIn[@"XSamplingInterval"].InnerText);
			displayName = xmlIn[@"DisplayName"].InnerText;
			description = xmlIn[@"Description"].InnerText;
			xUnits = xmlIn[@"XUnits"].InnerText;
			yUnits = xmlIn[@"YUnits"].InnerText;
			xSamplingIntervalXml = Convert.ToInt32(xmlIn[@"XSamplingInterval"].InnerText);

			// Only the 2D and 3D uniform types get buffers; any other type throws.
			switch(xmlIn[@"DataType"].InnerText)
			{
				case"InstrData_3D_Uniform":

					//Xml metadata
					zStartXml = Convert.ToSingle(xmlIn[@"ZStart"].InnerText);
					zEndXml = Convert.ToSingle(xmlIn[@"ZEnd"].InnerText);

					//buffer size = data type * num seconds run * sampling interval * spectral range * data type + MaxHeaderSize
					bufferSize = Convert.ToInt32(sizeof(float) * runtime * 60 * xSamplingIntervalXml * (zEndXml - zStartXml) * sizeof(float) + MaxHeaderSize);
					buffer = new byte[bufferSize];
					
					interpolatedData = new float[bufferSize/sizeof(float)];

					dataFormat = InstrDataType.InstrData_3D_Uniform;
					break;


				case"InstrData_2D_Uniform":
					
					bufferSize = Convert.ToInt32(sizeof(float) * runtime * 60 * xSamplingIntervalXml * sizeof(float) + MaxHeaderSize);
					buffer = new byte[bufferSize];
				
					dataFormat = InstrDataType.InstrData_2D_Uniform;
					break;

				default:
					bufferSize = 10000;
					buffer = new byte[bufferSize];
					throw(new Exception("Invalid Data Type in DatChannel()"));
			}
		}

		//parse  instrument defined binary header
		public bool ParseHeader()
		{
			headerLength = BitConverter.ToUInt16(buffer, 0 + readMarker);
			// Returns false while the buffered bytes don't yet reach the stated header length, so
			// the call can be repeated after more appends.
			if(readMarker + sizeof(UInt16) > writeMarker || headerLength > writeMarker)  return false;	//buffer not ready
			
			// Common prefix: UInt16 header length, then one byte of data type, then one byte of
			// version.
			readMarker = readMarker + sizeof(UInt16);
			this.dataFormat = (InstrDataType)buffer[0 + readMarker];
			readMarker = readMarker + sizeof(byte);
			this.version = buffer[0 + readMarker];
			readMarker = readMarker + sizeof(byte);

			//2d data
			if(dataFormat == InstrDataType.InstrData_2D_Uniform)
			{
				// 2D layout: a flag byte, four unused bytes (the interval comes from XML instead),
				// float xStart, float xEnd, then the x and y unit strings.
				isXsamplingInterval = buffer[0 + readMarker];
				readMarker = readMarker + sizeof(byte);

				//skip, read xsampling from XML
				readMarker = readMarker + 4;
				
				xStart = BitConverter.ToSingle(buffer, 0 + readMarker);
				readMarker = readMarker + sizeof(float);
				xEnd = BitConverter.ToSingle(buffer, 0 + readMarker);
				readMarker = readMarker + sizeof(float);

				readMarker = DecodeString(ref buffer, readMarker, out this.xUnit);
				readMarker = DecodeString(ref buffer, readMarker, out this.yUnit);

			}
			else if(dataFormat == InstrDataType.InstrData_3D_Uniform)
			{
				// 3D layout: float xStart, float xEnd, the unit strings, two one-byte booleans,
				// float sampling rate, float zStart, float zEnd, the z unit string, a UInt16
				// sample count and then, if flagged, one float per sample.
				xStart = BitConverter.ToSingle(buffer, 0 + readMarker);
				readMarker = readMarker + sizeof(float);
				xEnd = BitConverter.ToSingle(buffer, 0 + readMarker);
				readMarker = readMarker + sizeof(float);
				readMarker = DecodeString(ref buffer, readMarker, out xUnit);
				readMarker = DecodeString(ref buffer, readMarker, out yUnit);				
				zActualValuesFollow = BitConverter.ToBoolean(buffer, 0 + readMarker);
				readMarker = readMarker + sizeof(bool);
				bUseZPointsPerUnit = BitConverter.ToBoolean(buffer, 0 + readMarker);
				readMarker = readMarker + sizeof(bool);
				zSamplingRate = BitConverter.ToSingle(buffer, 0 + readMarker);
				readMarker = readMarker + sizeof(float);
				zStart = BitConverter.ToSingle(buffer, 0 + readMarker);
				// AAO requires start and stop be integers
				aaoSpectralStart = Convert.ToInt32(Math.Ceiling(zStart));
				readMarker = readMarker + sizeof(float);
				zEnd = BitConverter.ToSingle(buffer, 0 + readMarker);
				aaoSpectralStop = Convert.ToInt32(Math.Floor(zEnd));
				readMarker = readMarker + sizeof(float);
					
				readMarker = DecodeString(ref buffer, readMarker, out zUnit);

				//read zvalues
				zNumberOfSamples = BitConverter.ToUInt16(buffer, 0 + readMarker);
				readMarker = readMarker + sizeof(UInt16);

				// Without this flag zValues stays unset, and InterpolateData then has no
				// wavelengths to use.
				if(zActualValuesFollow)
				{
					zValues = new float[zNumberOfSamples];

					for(int ii = 0; ii < zNumberOfSamples; ii ++)
					{
						zValues[ii] = BitConverter.ToSingle(buffer, 0 + readMarker);
						readMarker = readMarker + sizeof(float);
					}	
				}
			}

			//header is done
			readMarker = headerLength;
			return true;
		}

		//*******Connected AAO*******
		public bool AAOSignalMode
		{
			get{return aaoSignalMode;}
		}

		public int AAOSpectralStart
		{
			get{return aaoSpectralStart;}
		}
		public int AAOSpectralStop
		{
			get{return aaoSpectralStop;}
		}
		public int AAONumSignals
		{
			get{return aaoNumSignals;}
		}
		public float AAOSpectralStep
		{
			get{return aaoSpectralStep;}
		}
		public double[] AAOSignalDataWavelengths
		{
			get{return aaoSignalDataWaveLengths;}
		}
		
		public string ChannelID
		{
			get{return channelID;}
		}
		public int XSamplingInterval
		{
			get{return xSamplingInterval;}
		}
		public string DisplayName
		{
			get{return displayName;}
		}
		public string Description
		{
			get{return description;}
		}
		public string XUnits
		{
			get{return xUnits;}
		}
		public string YUnits
		{
			get{return yUnits;}
		}
		public InstrDataType DataFormat
		{
			get{return dataFormat;}
		}
		/// <summary>
		/// The setter changes runtime only; buffers sized in the constructor keep their size.
		/// </summary>
		public float Runtime //in minutes
		{
			get{return runtime;}
			set{runtime = value;}
		}

	}
}
