/*
 * Reads and writes the extended header block of a binary curve file: a length-prefixed block of
 * display settings. ExtendedHeaderInfo only skips the block. ExtInfo parses it into a start index,
 * a Y zero, two scales, markers, two curve settings and an optional display mode. MarkerSetting
 * and CurveSetting hold the items and write them with BinaryWriter. The static size() methods give
 * nominal byte counts, built from the byte-width constants in ExtInfo.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ZedGraph;

namespace Norlerex.Schraubkurve
{
	internal sealed class ExtendedHeaderInfo
	{
		public static void ReadExtendedHeader(BinaryReader channel ) 
		{
			// The 4-byte length is read first, then that many bytes are discarded, which leaves
			// the reader just past the block.
			int size = channel.ReadInt32();
			channel.ReadBytes(size);
		}
	}
	
	public class ExtInfo
	{
		/// <summary>
		/// Byte width of the length prefix that comes before the block.
		/// </summary>
		public const int EXTSIZESIZE = 4;
		
		public const int JAVA_BYTESIZE   = 1;
		public const int JAVA_CHARSIZE   = 2;
		public const int JAVA_SHORTSIZE  = 2;
		public const int JAVA_INTSIZE    = 4;
		public const int JAVA_LONGSIZE   = 8;
		public const int JAVA_FLOATSIZE  = 4;
		public const int JAVA_DOUBLESIZE = 8;
		
		/// <summary>
		/// Character counts of a marker's description and annotation arrays, not byte counts.
		/// </summary>
		public const int DESCSIZE        = 32;
		public const int ANNOTATIONSIZE  = 256;
		
		public int mStartIndex;
		public int mYZero;
		public double mHorScale;
		public double mValScale;
		
		public MarkerSetting[] mMarkers;
		public CurveSetting[] mCurves;
		public int mDisplayMode = 0;
		
		public ExtInfo()
		{
		}
		
		public ExtInfo(int startIndex, int yZero, double horScale, double valScale, MarkerSetting[] markers,
		                  CurveSetting[] curves, int displayMode)
		{
			mStartIndex = startIndex;
			mYZero = yZero;
			mHorScale = horScale;
			mValScale = valScale;
			mMarkers = markers;
			mCurves = curves;
			mDisplayMode = displayMode;
		}
				
		public ExtInfo(BinaryReader channel)
		{
			byte[] buffer = new byte[EXTSIZESIZE];
			// These four bytes give the length of the block after them; four reserved bytes
			// follow, and the fields start after these eight bytes.
			channel.Read(buffer, 0, EXTSIZESIZE);
			int extSize = BitConverter.ToInt32(buffer, 0);
			
			byte[] reserved = new byte[EXTSIZESIZE];
			channel.Read(reserved, 0, EXTSIZESIZE);
			
			mStartIndex = channel.ReadInt16();
			// read tallies the bytes taken from extSize. It is compared with extSize at the end to
			// decide whether the optional display mode is present.
			int read = 4;
			mYZero = channel.ReadInt32();
			read += 4;
			mHorScale = channel.ReadDouble();
			read += 8;
			mValScale = channel.ReadDouble();
			read += 8;
			short numMarkers = channel.ReadInt16();
			read += 2;
			
			// A zero or negative count leaves mMarkers null and reads no marker bytes.
			if (0 < numMarkers)
			{
				mMarkers = new MarkerSetting[numMarkers];
				for (int i = 0; i < numMarkers; i++)
				{
					mMarkers[i] = new MarkerSetting();
					mMarkers[i].mX = channel.ReadInt32();
					read += 4;
					mMarkers[i].mY = channel.ReadDouble();
					read += 8;
					for (int j = 0; j < DESCSIZE; j++)
					{
						mMarkers[i].mDesc[j] = channel.ReadChar();
						// Each character is counted as two bytes, the JAVA_CHARSIZE width.
						read += 2;
					}
					for (int j = 0; j < ANNOTATIONSIZE; j++)
					{
						mMarkers[i].mAnnotation[j] = channel.ReadChar();
						read += 2;
					}				
				}
			}
			else
			{
				mMarkers = null;
			}
			
			// The stream holds no curve count; exactly two curve settings are always read.
			int numCurves = 2;
			read += 2;
			mCurves = new CurveSetting[numCurves];
			for (int i = 0; i < numCurves; i++)
			{
				mCurves[i] = new CurveSetting();
				mCurves[i].mDisplayed = channel.ReadInt16();
				read += 2;
				mCurves[i].mShowGrid = channel.ReadInt16();
				read += 2;
			}
			// The display mode is read only while the tally is below extSize; otherwise it keeps
			// the default 0.
			if (read < extSize)
			{
				mDisplayMode = channel.ReadInt32();
				read += 4;
			}
		}
		
		public virtual int size()
		{
			int markersLen = 0;
			if (mMarkers != null)
			{
				markersLen = mMarkers.Length * MarkerSetting.size();
			}
			int curvesLen = 0;
			if (mCurves != null)
			{
				curvesLen = mCurves.Length * CurveSetting.size();
			}
			
			// Example with one marker and two curves: 24 + 588 + 2×4 + 4 = 624.
			return  24 + 
				    markersLen + 
					curvesLen + 
					EXTSIZESIZE;     // length of next part
		}
	}
	
	public sealed class MarkerSetting
	{
		public int mX;
		public double mY;
		internal char[] mDesc = new char[ExtInfo.DESCSIZE];
		internal char[] mAnnotation = new char[ExtInfo.ANNOTATIONSIZE];
		
		public static int size()
		{
			// 4 + 8 + 2×32 + 2×256 = 588 bytes per marker.
			return 4 + 8 + (ExtInfo.JAVA_CHARSIZE * ExtInfo.DESCSIZE) + (ExtInfo.JAVA_CHARSIZE * ExtInfo.ANNOTATIONSIZE);
		}
		
		public int writeTo(BinaryWriter bb)
		{
			bb.Write(mX);
			bb.Write(mY);
			for (int i = 0; i < mDesc.Length; i++)
			{
				bb.Write(mDesc[i]);
			}
			for (int i = 0; i < mAnnotation.Length; i++)
			{
				bb.Write(mAnnotation[i]);
			}
			// Returns the nominal size from size(), not a count of the bytes actually written.
			return size();
		}
	}
	
	public sealed class CurveSetting
	{
		public short mDisplayed;
		public short mShowGrid;
		
		public static int size()
		{
			return 2 + 2;
		}
		
		public int writeTo(BinaryWriter bb)
		{
			bb.Write(mDisplayed);
			bb.Write(mShowGrid);
			// Two shorts, so 4 bytes per curve.
			return size();
		}
	}
}
