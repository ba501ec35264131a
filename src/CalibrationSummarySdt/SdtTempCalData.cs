using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonTestService;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using Unity;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt
{
	/// <summary>
	/// Derived class of SdtCalData.  This contributes temperature-specific data to the calibration summary record that records all the supported data streams.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class SdtTempCalData : SdtCalData, ISdtTempCalData
	{
		/// <summary>
		/// List of attributes that represent the default standards and user definable standards entries.
		/// </summary>
		private Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> _temperatureKCellInputAnalysis;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="instrumentService">The SDT instrument service</param>
		/// <param name="testService">The test service for the instrument</param>
		/// <param name="analysisFile">The analysis file that is associated with this derived class object</param>
		public SdtTempCalData(ISDTInstrument instrumentService, ITestService testService, ResultsFile analysisFile)
			: base(instrumentService, testService, analysisFile, CalibrationTypes.Temperature)
		{
			// The main bucket is read once here and used below for the heat flow dependency.
			ScalarBucket scalarBucket = analysisFile.ScalarPool.MainBucket;

			// The "as" cast leaves this null when the metadata entry is missing or of another
			// type; FillResponseWithAverageApplied then leaves the response table untouched.
			TemperatureKCellInputAnalysis = analysisFile.MetadataEx[TAMetadataKeys.MetadataEx.TempCalRows.ToString()] as Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>;

			//Always run on the sdt instrument, so this is correct
			InstrumentResponse = new SDTCmdGetTemperatureCalibrationResponse();

			//This is primarily for backward compatibility - earlier formats of the SDT Temperature cal saved out additional information that was confusing and unnecessary.  In some 
			//cases, the numbers saved out weren't even the actual input numbers!
			FillResponseWithAverageApplied();

			//Examine the Scalar pool for heat flow dependency information
			if (scalarBucket.Contains(ThermalScalarIds.HeatFlowCalId))
			{
				// Only a heat flow dependency is recorded; the stored string must parse as a Guid
				// or the Guid constructor throws.
				Dependencies = new Dictionary<CalibrationTypes, Guid>
				{
					{
						CalibrationTypes.HeatFlow,
						new Guid(scalarBucket[ThermalScalarIds.HeatFlowCalId].GetString())
					}
				};
			}

			Guid procedureGuid = Guid.Empty;

			// A missing key or an unparsable value leaves procedureGuid empty, so a fresh Guid is
			// generated below.
			if (analysisFile.Metadata.ContainsKey(TAMetadataKeys.MetadataEx.procedureGUID.ToString()))
			{
				Guid.TryParse(analysisFile.Metadata[TAMetadataKeys.MetadataEx.procedureGUID.ToString()], out procedureGuid);
			}

			// Reusing the procedure Guid keeps the response tied to the procedure that produced
			// the file; only files without one get a new identity.
			InstrumentResponse.GUID = (procedureGuid != Guid.Empty ? procedureGuid : Guid.NewGuid());
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="instrumentService">The SDT instrument service</param>
		/// <param name="testService">The test service for the instrument</param>
		public SdtTempCalData(ISDTInstrument instrumentService, ITestService testService)
			: base(instrumentService, testService)
		{
		}

		/// <summary>
		/// Constructs a SdtTempCalData from the Instrument Service.  The data is new from the instrument, so it is assumed to be the latest received
		/// temperature calibration data file already loaded and ready to go.  The data needs to be copied into the form of a SdtTempCalData so that
		/// it may be compared and saved like other streams.
		/// </summary>
		/// <param name="triosInstrument"></param>
		/// <param name="instrumentResponse"></param>
		public SdtTempCalData(TriosMercurySdtInstrument triosInstrument, IMercuryCalibration instrumentResponse)
			: base(triosInstrument.TheMercuryInstrument, instrumentResponse)
		{
			//When constructing a temperaturecal data object, it is assumed that the data has been recorded in the instrument already and that this object
			//is being provided as a snapshot of the data for serialization.  Thus, this constructor is for initializing the values in the class.

			SDTCmdGetTemperatureCalibrationResponse response = instrumentResponse as SDTCmdGetTemperatureCalibrationResponse;

			// Entries are grouped by standard, so several table rows with the same standard end up
			// in one list.
			Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> temperatureKCellStandardsList = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

			// A response of another type yields an empty dictionary rather than null.
			if (response != null)
			{
				// Each row is matched to a default standard by exact float equality of its correct
				// temperature.
				foreach (SDTTemperatureOffsetTable entry in response.TemperatureTableList)
				{
					//Find the standard from the incoming list
					MercuryTemperatureKCellStandard standard = triosInstrument.DefaultTemperatureKCellStandards.FirstOrDefault(x => x.DefaultTemperature == entry.Correct);

					MercuryTemperatureKCellStandard entryStandard;

					if (standard == null)
					{
						// A row with no matching default becomes a Custom standard with zero
						// enthalpy, so all unmatched rows share the Custom key.
						entryStandard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Custom, Resources.Unknown, entry.Correct, 0f);
					}
					else
					{
						// A new standard is built instead of reusing the default one, so later
						// edits do not change the instrument defaults.
						entryStandard = new MercuryTemperatureKCellStandard(standard.Standard, standard.UserName, standard.DefaultTemperature, standard.DefaultEnthalpy);
					}

					// Rebuilt items keep ApplyTempOffset at its default; they only carry the
					// measured value under NotSet.
					TempCalKCellAnalysis item = new TempCalKCellAnalysis
					{
						TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
						{
							{
								MercuryHeatFlowType.NotSet,
								new FloatPropertyChangeWrapper
								{
									Float = entry.Measured
								}
							}
						},
						Standard = entryStandard
					};
					if (temperatureKCellStandardsList.ContainsKey(entryStandard.Standard))
					{
						temperatureKCellStandardsList[entryStandard.Standard].Add(item);
					}
					else
					{
						temperatureKCellStandardsList.Add(entryStandard.Standard, new List<TempCalKCellAnalysis> { item });
					}
				}
			}

			TemperatureKCellInputAnalysis = temperatureKCellStandardsList;
		}

		/// <summary>
		/// This is called by the serialization helper
		/// </summary>
		public SdtTempCalData()
		{
		}

		/// <summary>
		/// A list of input analysis data
		/// </summary>
		public Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> TemperatureKCellInputAnalysis
		{
			// The dictionary is returned by reference, so callers can change its contents without
			// raising PropertyChanged.
			get { return _temperatureKCellInputAnalysis; }
			set
			{
				_temperatureKCellInputAnalysis = value;

				//update
				RaisePropertyChanged(nameof(TemperatureKCellInputAnalysis));
			}
		}

		/// <summary>
		/// This method refills the SDTCmdGetTemperatureCalibrationResponse to a format that should reflect the data that the instrument wants.  This format is required from the 
		/// instrument driver, but SDK users, need to still get the original data they provided.
		/// </summary>
		public List<TempCalKCellAnalysis> FillResponseWithAverageApplied()
		{
			//It is now assumed that the file should be fully set up at runtime for all the nonessential data entries.  If the TempCalKCells are missing
			//from the debug file - that will result in an immediate exception (since - that was a necessary part of the file in the first place and since
			//all the resources are there to derive the correct Temperatuere KCell information - we will not bother to reload the appropriate setting files

			Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> localTemperatureKCellInputAnalysis = TemperatureKCellInputAnalysis;

			//Must do this in wrapping blocks anyway because the information in the output required by the instrument isn't quite as information-rich....and apparently
			//it needs to be "fresh" for serialization.  So we'll just generate a new list that satisfies the requirements of the instrument, but use the information that
			//is requisite for us for our own purposes.
			List<TempCalKCellAnalysis> returnList = new List<TempCalKCellAnalysis>();

			// With no input analysis the response table is left as it was and an empty list is
			// returned.
			if (localTemperatureKCellInputAnalysis != null)
			{
				//Check for wrong type - this should never happen with this instrument
				if (!(InstrumentResponse is SDTCmdGetTemperatureCalibrationResponse localResponse))
				{
					// Returning null here differs from the empty list returned when there is no
					// input, so callers must handle both.
					return null;
				}

				// The table is rebuilt from scratch, so rows from an earlier fill never remain.
				localResponse.TemperatureTableList.Clear();

				foreach (DefaultStandardsEnum key in localTemperatureKCellInputAnalysis.Keys)
				{
					// Custom entries can hold several temperatures and are averaged per
					// temperature; every other key is one standard averaged as a whole.
					if (key == DefaultStandardsEnum.Custom)
					{
						AverageCustomStandards(localTemperatureKCellInputAnalysis, ref returnList, ref localResponse);
						continue;
					}

					float sumApplied = 0.0f;
					int numApplied = 0;

					// Only entries with ApplyTempOffset set count; for example measured 156.2 and
					// 156.8 applied with 150.0 not applied give an average of 156.5.
					foreach (TempCalKCellAnalysis x in localTemperatureKCellInputAnalysis[key])
					{
						if (x.ApplyTempOffset)
						{
							sumApplied += x.TempMeasured[MercuryHeatFlowType.NotSet].Float;
							numApplied++;
						}
					}

					float average = 0.0f;

					if (numApplied > 0)
					{
						average = sumApplied / numApplied;
					}

					// A standard with no applied entries writes no row, so it drops out of the
					// instrument table and of the returned list.
					if (numApplied != 0)
					{
						localResponse.TemperatureTableList.Add(new SDTTemperatureOffsetTable
						{
							Correct = localTemperatureKCellInputAnalysis[key][0].Standard.UserTemperature,
							Measured = average
						});

						returnList.Add(new TempCalKCellAnalysis
						{
							TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
							{
								{
									MercuryHeatFlowType.NotSet,
									new FloatPropertyChangeWrapper
									{
										Float = average
									}
								}
							},
							Standard = localTemperatureKCellInputAnalysis[key][0].Standard,
							ApplyTempOffset = true
						});
					}
				}
				
				// NumberOfPoints must match the rebuilt table, including rows added for Custom
				// temperatures.
				localResponse.NumberOfPoints = (uint)localResponse.TemperatureTableList.Count;
			}

			return returnList;
		}

		//Handle this special case - which is a set of temperatures each with their own measurement
		private void AverageCustomStandards(Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> tempList, ref List<TempCalKCellAnalysis> outputList, ref SDTCmdGetTemperatureCalibrationResponse response)
		{
			// Called only when the Custom key exists, so the default pair with a null Value is
			// never reached here.
			var custom = tempList.FirstOrDefault(x => x.Key == DefaultStandardsEnum.Custom);

			// group by standards
			foreach (List<TempCalKCellAnalysis> list in custom.Value.GroupBy(s => s.Standard.UserTemperature).Select(g => g.ToList()).ToList())
			{
				float sumApplied = 0.0f;
				int numApplied = 0;

				foreach (TempCalKCellAnalysis x in list)
				{
					if (x.ApplyTempOffset)
					{
						sumApplied += x.TempMeasured[MercuryHeatFlowType.NotSet].Float;
						numApplied++;
					}
				}

				float average = 0.0f;

				if (numApplied > 0)
				{
					average = sumApplied / numApplied;
				}

				if (numApplied != 0)
				{
					response.TemperatureTableList.Add(new SDTTemperatureOffsetTable
					{
						Correct = list[0].Standard.UserTemperature,
						Measured = average
					});

					outputList.Add(new TempCalKCellAnalysis
					{
						TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
						{
							{
								MercuryHeatFlowType.NotSet,
								new FloatPropertyChangeWrapper
								{
									Float = average
								}
							}
						},
						Standard = list[0].Standard,
						ApplyTempOffset = true
					});
				}
			}
		}

		/// <summary>
		/// Clone.
		/// </summary>
		/// <returns>A cloned instance of this.</returns>
		public override object Clone()
		{
			// Locking Key keeps the source from changing while it is copied.
			lock (Key)
			{
				SdtTempCalData o = new SdtTempCalData();
				o.CopyFrom(this);

				return o;
			}
		}

		/// <summary>
		/// Copy From.
		/// </summary>
		/// <param name="o">Object to copy from.</param>
		public override void CopyFrom(object o)
		{
			lock (Key)
			{
				// Base state is copied before the argument checks, so a wrong type fails only
				// after the base copy has run.
				base.CopyFrom(o);

				CheckParameter.ForNull(o, null);
				SdtTempCalData item = o as SdtTempCalData;
				CheckParameter.ForAsFailure(item, null);

				var newList = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

				// A source whose dictionary is null throws here.
				foreach (DefaultStandardsEnum key in item.TemperatureKCellInputAnalysis.Keys)
				{
					newList.Add(key, new List<TempCalKCellAnalysis>());

					foreach (TempCalKCellAnalysis x in item.TemperatureKCellInputAnalysis[key])
					{
						newList[key].Add(new TempCalKCellAnalysis
						{
							Standard = (MercuryTemperatureKCellStandard) x.Standard.Clone(),
							TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>(x.TempMeasured),
							KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>(x.KCellMeasured),
							ApplyTempOffset = x.ApplyTempOffset,
							ApplyKCell = x.ApplyKCell,
							ResultFileProcedureGuid = x.ResultFileProcedureGuid
						});
					}
				}

				TemperatureKCellInputAnalysis = newList;
			}
		}

		#region FAST methods
		/// <summary>
		/// This id and the version are written in the header and checked by the reader; changing
		/// either stops older data from being read as this type.
		/// </summary>
		private short ObjectTypeId => 13582;

		private byte Version => 1;

		/// <summary>
		/// Fast Write.
		/// </summary>
		/// <param name="writer">Writer.</param>
		/// <param name="o">Object.</param>
		public override void FastWrite(BinaryWriter writer, object o)
		{
			// FAST headers
			FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
			helper.PreWrite();
			// The content sits between PreWrite and PostWrite so the helper can frame it with its
			// header and length.
			FastWriteContent(writer, o);
			helper.PostWrite();
		}

		/// <summary>
		/// Fast Read.
		/// </summary>
		/// <param name="reader">Reader.</param>
		/// <param name="log">IFastSerializationLog.</param>
		/// <param name="o">Object.</param>
		/// <returns>A bool value for Fast Read.</returns>
		public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
		{
			// FAST headers
			FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			// A header of another type or version makes PreRead fail, and the content is then left
			// unread.
			bool result = helper.PreRead(out byte readVersion, out int payloadLen);
			// If not pre-read for some reason (not same type, for example), return
			if (!result)
			{
				return result;
			}

			FastReadContent(reader, log, readVersion, o);
			helper.PostRead();

			return result;
		}

		/// <summary>
		/// Fast Write Content.
		/// </summary>
		/// <param name="writer">Writer.</param>
		/// <param name="o">Object.</param>
		private void FastWriteContent(BinaryWriter writer, object o)
		{
			// The base fields come first, and FastReadContent reads them back in the same order.
			base.FastWrite(writer, null);

			// A null dictionary throws here; the layout is the standard count, then for each
			// standard its key as int, its item count and the items.
			writer.Write(TemperatureKCellInputAnalysis.Count);

			foreach (var key in TemperatureKCellInputAnalysis.Keys)
			{
				writer.Write((int)key);

				writer.Write(TemperatureKCellInputAnalysis[key].Count);
				foreach (var item in TemperatureKCellInputAnalysis[key])
				{
					item.FastWrite(writer, null);
				}
			}
		}

		/// <summary>
		/// Fast Read Content.
		/// </summary>
		/// <param name="reader">Reader.</param>
		/// <param name="log">FASTSerializationLog.</param>
		/// <param name="thisVersion">This Version.</param>
		/// <param name="o">Object.</param>
		private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			base.FastRead(reader, log, o);

			int standardsCount = reader.ReadInt32();

			// The field is set directly, so reading raises no PropertyChanged.
			_temperatureKCellInputAnalysis = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

			for (int x = 0; x < standardsCount; x++)
			{
				// A repeated key in the stream makes Add throw.
				DefaultStandardsEnum key = (DefaultStandardsEnum)reader.ReadInt32();

				_temperatureKCellInputAnalysis.Add(key, new List<TempCalKCellAnalysis>());

				int numKCellItems = reader.ReadInt32();

				for (int i = 0; i < numKCellItems; i++)
				{
					TempCalKCellAnalysis item = new TempCalKCellAnalysis();

					// An item whose read fails is skipped, so the list can be shorter than the
					// count written.
					if (item.FastRead(reader, null, null))
					{
						_temperatureKCellInputAnalysis[key].Add(item);
					}
				}
			}
		}

		#endregion
	}
}
