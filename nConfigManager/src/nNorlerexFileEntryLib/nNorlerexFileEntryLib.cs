/*
 * Stores objects as records in a binary stream: each record is a uint32 id, a uint32 byte count,
 * that many bytes of GZip-compressed BinaryFormatter output, and a uint32 CRC32 of the compressed
 * bytes. GetEntryData fills a FileEntry from an object and returns its record bytes. writeTo and
 * readFrom handle single records, while readNextFrom and readWhitelistFrom scan forward past
 * unwanted ones. getEntryObject turns the payload back into an object of the type the id-to-type
 * delegate names. SpecialSerializationBinder resolves type names across the loaded assemblies.
 */
using Force.Crc32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace nNorlerexFileEntryLib {
	public class FileEntry {
		public uint? uID;
		public uint? ByteCount {
			get {
				var zippedLength = ZippedData?.Length;
				return zippedLength == null ? null : (uint)zippedLength;
			}
		}
		public byte[] ZippedData { get; set; }

		public uint CRC {
			get {
				return Crc32Algorithm.Compute(ZippedData);
			}
			// Assigning acts as a check: reading a record assigns the stored CRC, which throws
			// when it differs from the CRC of the ZippedData just read.
			set {
				if (Crc32Algorithm.Compute(ZippedData) != value) {
					throw new Exception("CRC does not match");
				}
			}
		}
		public byte[] entryData {
			get {

				using (MemoryStream MS = new MemoryStream()) {

					using (BinaryWriter FSW = new BinaryWriter(MS)) {
						FSW.Write(uID.Value);
						FSW.Write(ByteCount.Value);
						FSW.Write(ZippedData);
						FSW.Write(CRC);
						return MS.ToArray();
					}
				}
			}
			set {
				using (MemoryStream MS = new MemoryStream(value)) {
					using (BinaryReader FSR = new BinaryReader(MS)) {
						uID = FSR.ReadUInt32();
						uint bytes = FSR.ReadUInt32();
						ZippedData = FSR.ReadBytes((int)bytes);
						CRC = FSR.ReadUInt32();

					}
				}
			}
		}

		public void writeTo(BinaryWriter Bw) {
			Bw.Write(uID.Value);
			Bw.Write(ByteCount.Value);
			Bw.Write(ZippedData);
			Bw.Write(CRC);
		}

		public void readFrom(BinaryReader Br) {
			// At the end of the stream nothing is read and the previous values stay.
			if (Br.BaseStream.Position < Br.BaseStream.Length) {
				uID = Br.ReadUInt32();
				uint bytes = Br.ReadUInt32();
				ZippedData = Br.ReadBytes((int)bytes);
				CRC = Br.ReadUInt32();
			}

		}

		/// <summary>
		/// Returns where the scan began so the caller can seek back; if no record matched,
		/// ZippedData is null and uID holds the last id read.
		/// </summary>
		public long readNextFrom(BinaryReader Br, uint uid) {
			long startpos = Br.BaseStream.Position;
			do {
				uID = Br.ReadUInt32();
				uint bytes = Br.ReadUInt32();
				if (uID == uid) {
					ZippedData = Br.ReadBytes((int)bytes);
					CRC = Br.ReadUInt32();
				} else {
					// Skips the payload plus its four-byte CRC; for a byte count of 10 that moves
					// 14 bytes ahead.
					Br.BaseStream.Seek(bytes+4, SeekOrigin.Current); ;
					ZippedData = null;
				}


			} while (uID != uid && Br.BaseStream.Position < Br.BaseStream.Length);

			return startpos;





		}


		public long readWhitelistFrom(BinaryReader Br, Func<uint, bool> WhitelistFunc) {
			long startpos = Br.BaseStream.Position;
			try {
				do {
					uID = Br.ReadUInt32();
					uint bytes = Br.ReadUInt32();
					if (!WhitelistFunc(uID.Value)) {
						Br.BaseStream.Seek(bytes + 4, SeekOrigin.Current); ;
						ZippedData = null;
					} else {
						ZippedData = Br.ReadBytes((int)bytes);
						CRC = Br.ReadUInt32();
					}


				} while (!WhitelistFunc(uID.Value) && Br.BaseStream.Position < Br.BaseStream.Length);
			} catch (Exception e) {
				// Running off the end during the scan ends it quietly; other errors, such as a CRC
				// mismatch, are rethrown.
				if (!(e is EndOfStreamException)) {
					throw;
				}
			}

			return startpos;





		}



		private Func<uint, Type> uIdToType;
		private Func<Type, uint> typeToUid;

		public FileEntry(Func<uint, Type> UIdToType, Func<Type, uint> TypeToUid) {
			uIdToType = UIdToType;
			typeToUid = TypeToUid;
		}

		public byte[] GetEntryData(uint uID, object obj, CompressionLevel cl) {
			this.uID = uID;
			using (MemoryStream MS = new MemoryStream()) {
				// leaveOpen is true so MS stays readable after GZ.Close(), which must come before
				// ToArray to flush the compressed data.
				using (GZipStream GZ = new GZipStream(MS, cl, true)) {
					BinaryFormatter binf = new BinaryFormatter();
					binf.Binder = SpecialSerializationBinder.Instance;
					MemoryStream tempMS = new MemoryStream(0);

					binf.Serialize(tempMS, obj);

					tempMS.WriteTo(GZ);
					GZ.Close();
					ZippedData = MS.ToArray();
					return entryData;
				}

			}

		}


		public object getEntryObject() {
			if (ZippedData != null) {
				using (MemoryStream MS = new MemoryStream()) {
					using (GZipStream GZ = new GZipStream(new MemoryStream(ZippedData), CompressionMode.Decompress)) {
						GZ.CopyTo(MS);
						GZ.Close();
						BinaryFormatter binf = new BinaryFormatter();
						binf.Binder = SpecialSerializationBinder.Instance;
						// CopyTo left MS at its end, so it is rewound before deserializing.
						MS.Seek(0, SeekOrigin.Begin);
						// Returns null when the delegate maps the id to no type; otherwise the
						// result goes through Convert.ChangeType to that type.
						Type genType = uIdToType(uID.Value);

						if (genType == null) {
							return null;
						} else {
							return Convert.ChangeType(binf.Deserialize(MS), genType);
						}

					}
				}
			} else {
				return null;
			}

		}
	}

	public class SpecialSerializationBinder : SerializationBinder {
		public static Assembly[] assemblies;
		private static readonly object LockObject = new Object();
		private static readonly Lazy<SpecialSerializationBinder> instance =
			new Lazy<SpecialSerializationBinder>(() => new SpecialSerializationBinder());

		protected SpecialSerializationBinder() {

		}

		public static SpecialSerializationBinder Instance {
			get {
				return instance.Value;
			}
		}

		/// <summary>
		/// The assembly name only decides whether the cached assembly list is refreshed; the type
		/// is then taken from the first loaded assembly that defines typeName, or null if none
		/// does.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName) {
			if (assemblies == null) {
				assemblies = AppDomain.CurrentDomain.GetAssemblies();
			}
			if (assemblyName != null) {
				if (assemblies.Where(x => x.FullName == assemblyName).Count() == 0) {
					assemblies = AppDomain.CurrentDomain.GetAssemblies();//Reload Assemblies
				}
			}
			var assembliesWithType = assemblies.Where(x => x.GetType(typeName) != null);
			if (assembliesWithType.Count() > 0) {
				return assembliesWithType.First().GetType(typeName);
			} else {
				return null;
			}



		}


	}
}
