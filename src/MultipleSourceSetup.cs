using System;

namespace DorvaRio
{
	/// <summary>
	/// Every public call follows the same pattern: it validates the session, returns 1022 when no
	/// product is assigned, and only acts on the session when validation returns PASS. Otherwise it
	/// passes the validation code back to the caller.
	/// </summary>
	internal class MultipleSourceSetup
	{
		#region private constructor
		private static MultipleSourceSetup instance;
		// The band-field calls without a band or source act on this source of the last band.
		private const short LastBandSrcReceiver = (short)AC_MiddleTierPublic.MTEnum.MultipleSrcBandPort.S11;
		#endregion private constructor

		#region public method

		/// <summary>
		/// The instance is created lazily on first call. There is no locking, so two threads
		/// calling this for the first time at once can each create their own object.
		/// </summary>
		public static MultipleSourceSetup Instance()
		{
			if (instance == null)
			{
				instance = new MultipleSourceSetup();
				return instance;
			}
			return instance;
		}

		/// <summary>
		/// Adds a band to the Multiple Source Setup, then configures srcReceiver of bandNumber as
		/// ConfigureMultipleSourceSrcReceiver does.
		/// </summary>
		/// <param name="startFrequency">Start frequency for band in hertz.</param>
		/// <param name="stopFrequency">Stop frequency for band in hertz.</param>
		/// <param name="cwMode">Set CW mode to True, else False.</param>
		/// <param name="multiplier">Set multiplier to desired channel.</param>
		/// <param name="divisor">Set divisor to desired channel.</param>
		/// <param name="offsetFrequency">Set Offset frequency in hertz.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint AddMultipleSourceSetupBand(
			IBridgeClass bridge,
			ISessionObj sessionObject,
			uint sessionId,
			short bandNumber,
			short srcReceiver,
			double startFrequency,
			double stopFrequency,
			bool cwMode,
			int multiplier,
			int divisor,
			double offsetFrequency)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;

			try
			{
				// The product check comes before the status check. An unassigned product returns
				// 1022 even when validation passes, and a failed validation code is returned
				// unchanged.
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// The band is added first, so it stays even when configuring bandNumber fails
					// (1022 for a band or source out of range, 1101 for a refused equation).
					((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.AddBand();
					err = ConfigureMultipleSourceSrcReceiver(bridge, sessionObject, sessionId, bandNumber, srcReceiver, startFrequency, stopFrequency, cwMode, multiplier, divisor, offsetFrequency);
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		///  Configure a source/receiver for Multiple Source Setup.
		/// </summary>
		/// <param name="bandNumber">Multiple Source band which is being configured.</param>
		/// <param name="srcReceiver">Multiple Source Source/receiver number, where 1 corresponds to Port 1 Source 1 (S11); 2 corresponds to
		///  Port 2 Source 2 (S21); and 3 corresponds to Source 3 (S31).</param>
		/// <param name="startFrequency">Start frequency for band in hertz.</param>
		/// <param name="stopFrequency">Stop frequency for band in hertz.</param>
		/// <param name="cwMode">Set CW mode to True, else False.</param>
		/// <param name="multiplier">Set multiplier to desired channel.</param>
		/// <param name="divisor">Set divisor to desired channel.</param>
		/// <param name="offsetFrequency">Set Offset frequency in hertz.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint ConfigureMultipleSourceSrcReceiver(
			IBridgeClass bridge,
			ISessionObj sessionObject,
			uint sessionId,
			short bandNumber,
			short srcReceiver,
			double startFrequency,
			double stopFrequency,
			bool cwMode,
			double multiplier,
			int divisor,
			double offsetFrequency)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			AC_MiddleTierPublic.MTEnum.MSEqnSrc msEqnSrc = AC_MiddleTierPublic.MTEnum.MSEqnSrc.MSEqn_S1;
			AC_MiddleTierPublic.MTEnum.SrcEnum srcNum = AC_MiddleTierPublic.MTEnum.SrcEnum.SrcEnum_One;
			// ValidateSrc reports problems through this string. Starting it empty lets the
			// comparison below detect any message.
			string errMessage = string.Empty;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// srcReceiver must be S11, S21 or S31 as numbered in MultipleSrcBandPort. Any
					// other value returns 1022 before the application is touched.
					if (ConvertSrcReceiverTypeNumberToEnum(srcReceiver, ref msEqnSrc, ref srcNum))
					{
						// A fresh blank band supplies an MSEquations table to fill, so the
						// existing bands are not edited before validation.
						AC_MiddleTierPublic.IMultipleSrcBand multipleSrcBand = ((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.GetBlankBand();
						multipleSrcBand.MSEquations[msEqnSrc][srcNum].CwFlag = cwMode;
						multipleSrcBand.MSEquations[msEqnSrc][srcNum].Multiplier = multiplier;
						multipleSrcBand.MSEquations[msEqnSrc][srcNum].Divisor = divisor;
						multipleSrcBand.MSEquations[msEqnSrc][srcNum].Offset = offsetFrequency;
						// The blank band only carries the equation into ValidateSrc and
						// SetBandSrcReceiver; nothing is stored until the target band is updated
						// below.
						if (!((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.ValidateSrc(startFrequency, stopFrequency, multipleSrcBand.MSEquations[msEqnSrc][srcNum], msEqnSrc, ref errMessage))
						{
							err = 1101;
						}
						else
						{
							// ValidateSrc can return true and still fill errMessage. The status is
							// then 1101, but the band is still written when bandNumber is in
							// range, so a caller that sees 1101 cannot assume nothing changed.
							if (errMessage != string.Empty)
							{
								err = 1101;
							}
							// bandNumber is zero-based, so it must lie in 0 to NumBands - 1. For
							// example, with 3 bands the indices 0, 1 and 2 pass and 3 returns
							// 1022. When no bands exist every index fails.
							if ((bandNumber >= 0) && (bandNumber < ((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.NumBands))
							{
								((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource[bandNumber].SetBandSrcReceiver(startFrequency, stopFrequency, msEqnSrc, srcNum, multipleSrcBand.MSEquations[msEqnSrc][srcNum]);
							}
							else
							{
								err = 1022;
							}
						}
					}
					else
					{
						err = 1022;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Add a new band to the Multiple Source Setup. New band frequency range and function settings will be based on those of the current ca
		/// Multiple Source Grid while the bands are defined in the Multiple Source Add dialog. Settings will be automatically set to the defaul
		/// </summary>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint AddMultipleSourceSetupDefaultBand(
			IBridgeClass bridge,
			ISessionObj sessionObject,
			uint sessionId)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				// The new band is added to the setup but is not committed here.
				// CommitChangestotheMultipleSourceSetup calls DoneEditing for that.
				if (err == retCode.PASS)
				{
					((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.AddBand();
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Deletes one of the required bands.
		/// </summary>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint DeleteMultipleSourceSetupBand(
			IBridgeClass bridge,
			ISessionObj sessionObject,
			uint sessionId)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				// No band index is passed, so the middle tier decides which band is deleted.
				if (err == retCode.PASS)
				{
					((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.DeleteBand();
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Clears all bands - does not reset some of the output configuration settings done in the setup such as phase inversion
		/// </summary>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint ClearAllMultipleSourceSetupBands(
			IBridgeClass bridge,
			ISessionObj sessionObject,
			uint sessionId)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				// Phase inversion is outside the bands and keeps its value after this call.
				if (err == retCode.PASS)
				{
					((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.ClearAllBands();
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Commit changes done in the Multiple Source Setup code.
		/// </summary>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint CommitChangestotheMultipleSourceSetup(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				// DoneEditing applies the band edits made through the other calls of this class.
				if (err == retCode.PASS)
				{
					((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.DoneEditing();
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Sets the active inactive state for Channel 1 Internal Source One.
		/// </summary>
		/// <param name="activeInactive">Active, Inactive or Auto</param>		
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint SetMultipleSourceInternalSourceOneState(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		short activeInactive)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// When the value is AUTO only the auto flag is set, and IsActive keeps
					// whatever it held before.
					if ((int)AC_MiddleTierPublic.MTEnum.ActiveInactive.AUTO == activeInactive)
					{
						sessionObject.Channel1.InternalSrcControl[AC_MiddleTierPublic.MTEnum.IntSrcEnum.One].IsAuto = true;
					}
					else
					{
						sessionObject.Channel1.InternalSrcControl[AC_MiddleTierPublic.MTEnum.IntSrcEnum.One].IsAuto = false;
						// Any value other than AUTO or 1 makes the source inactive. For example,
						// both 2 and 0 give IsActive false.
						sessionObject.Channel1.InternalSrcControl[AC_MiddleTierPublic.MTEnum.IntSrcEnum.One].IsActive = (activeInactive == 1);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Gets the active indicator for Channel 1 Internal Source One.
		/// </summary>
		/// <param name="activeInactive">Active, Inactive or Auto</param>		
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint GetMultipleSourceInternalSourceOneState(IBridgeClass bridge,
			ISessionObj sessionObject,
			uint sessionId,
			ref short activeInactive)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// Auto takes precedence, so a source in auto mode reports AUTO whatever its
					// IsActive holds.
					if (sessionObject.Channel1.InternalSrcControl[AC_MiddleTierPublic.MTEnum.IntSrcEnum.One].IsAuto)
					{
						activeInactive = (short)AC_MiddleTierPublic.MTEnum.ActiveInactive.AUTO;
					}
					else
					{
						// Without auto, the state is reported as 1 for active and 2 for inactive.
						// The setter only treats 1 as active, so the value read back can be passed
						// straight to it.
						activeInactive = (short)(sessionObject.Channel1.InternalSrcControl[AC_MiddleTierPublic.MTEnum.IntSrcEnum.One].IsActive ? 1 : 2);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Sets the active inactive state for Channel 1 Internal Source Two.
		/// </summary>
		/// <param name="activeInactive">Active, Inactive or Auto</param>		
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint SetMultipleSourceInternalSourceTwoState(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		short activeInactive)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// When the value is AUTO, IsActive is left unchanged.
					if ((int)AC_MiddleTierPublic.MTEnum.ActiveInactive.AUTO == activeInactive)
					{
						sessionObject.Channel1.InternalSrcControl[AC_MiddleTierPublic.MTEnum.IntSrcEnum.Two].IsAuto = true;
					}
					else
					{
						sessionObject.Channel1.InternalSrcControl[AC_MiddleTierPublic.MTEnum.IntSrcEnum.Two].IsAuto = false;
						// Any value other than AUTO or 1 makes the source inactive.
						sessionObject.Channel1.InternalSrcControl[AC_MiddleTierPublic.MTEnum.IntSrcEnum.Two].IsActive = (activeInactive == 1);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Gets the active indicator for Channel 1 Internal Source Two.
		/// </summary>
		/// <param name="activeInactive">Active, Inactive or Auto</param>		
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint GetMultipleSourceInternalSourceTwoState(IBridgeClass bridge,
			ISessionObj sessionObject,
			uint sessionId,
			ref short activeInactive)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					if (sessionObject.Channel1.InternalSrcControl[AC_MiddleTierPublic.MTEnum.IntSrcEnum.Two].IsAuto)
					{
						activeInactive = (short)AC_MiddleTierPublic.MTEnum.ActiveInactive.AUTO;
					}
					else
					{
						// Same encoding as source one: 1 is active and 2 is inactive.
						activeInactive = (short)(sessionObject.Channel1.InternalSrcControl[AC_MiddleTierPublic.MTEnum.IntSrcEnum.Two].IsActive ? 1 : 2);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Sets the Multiple Source Phase Inversion state.
		/// </summary>
		/// <param name="phaseInvert">Set Phase Inversion to True, else False.</param>		
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint SetMultipleSourcePhaseInversion(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		bool phaseInvert)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.InvertPhase = phaseInvert;
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Gets the Multiple Source Phase Inversion state.
		/// </summary>
		/// <param name="phaseInvert">Set Phase Inversion to True, else False.</param>		
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint GetMultipleSourcePhaseInversion(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		ref bool phaseInvert)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					phaseInvert = ((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.InvertPhase;
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Sets the measurement enablement of Multiple Source Setup.
		/// </summary>
		/// <param name="msmOn">Enable or Disable the Multiple Source Measurement(MSM).</param>		
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint SetMultipleSourceMeasurement(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		bool msmOn)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				// Enabling switches the application to MultSrc, and disabling always returns it to
				// Normal, whatever configuration type it had before.
				if (err == retCode.PASS)
				{
					((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).AppConfigType = msmOn ? AC_MiddleTierPublic.MTEnum.AppConfigType.MultSrc : AC_MiddleTierPublic.MTEnum.AppConfigType.Normal;
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Gets the measurement enablement of Multiple Source Setup.
		/// </summary>		
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint GetMultipleSourceMeasurement(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		ref bool msmOn)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// Reports true only for MultSrc, so any other configuration type reads as
					// false.
					msmOn = ((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).AppConfigType == AC_MiddleTierPublic.MTEnum.AppConfigType.MultSrc;
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Gets the currently configured Multiple Source Setup Band parameters.
		/// </summary>
		/// <param name="bandNumber">Multiple Source band which is being configured.</param>
		/// <param name="srcReceiver">Multiple Source Source/receiver number, where 1 corresponds to Port 1 Source 1 (S11); 2 corresponds to Port 2 Source 2 (S21); and 3 corresponds to Source 3 (S31).</param>
		/// <param name="startFrequency">Start frequency for band in hertz.</param>
		/// <param name="stopFrequency">Stop frequency for band in hertz.</param>
		/// <param name="cwMode">Set CW mode to True, else False.</param>
		/// <param name="multiplier">Set multiplier to desired channel.</param>
		/// <param name="divisor">Set divisor to desired channel.</param>
		/// <param name="offsetFrequency">Set Offset frequency in hertz.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint GetMultipleSourceSetupBandParameters(IBridgeClass bridge,
			ISessionObj sessionObject,
			uint sessionId,
			short bandNumber,
			short srcReceiver,
			ref double startFrequency,
			ref double stopFrequency,
			ref bool cwMode,
			ref double multiplier,
			ref int divisor,
			ref double offsetFrequency)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			AC_MiddleTierPublic.MTEnum.MSEqnSrc msEqnSrc = AC_MiddleTierPublic.MTEnum.MSEqnSrc.MSEqn_S1;
			AC_MiddleTierPublic.MTEnum.SrcEnum srcNum = AC_MiddleTierPublic.MTEnum.SrcEnum.SrcEnum_One;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// The reads use the same mapping and zero-based index range as the configure
					// call. On failure the status is 1022 and the ref arguments keep the caller's
					// values.
					if (ConvertSrcReceiverTypeNumberToEnum(srcReceiver, ref msEqnSrc, ref srcNum))
					{
						if ((bandNumber >= 0) && (bandNumber < ((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.NumBands))
						{
							// The start and stop frequencies belong to the whole band, so they are
							// the same for every srcReceiver in it.
							startFrequency = ((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource[bandNumber].StartFreq;
							stopFrequency = ((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource[bandNumber].StopFreq;
							cwMode = ((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource[bandNumber].MSEquations[msEqnSrc][srcNum].CwFlag;
							multiplier = ((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource[bandNumber].MSEquations[msEqnSrc][srcNum].Multiplier;
							divisor = ((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource[bandNumber].MSEquations[msEqnSrc][srcNum].Divisor;
							offsetFrequency = ((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource[bandNumber].MSEquations[msEqnSrc][srcNum].Offset;
						}
						else
						{
							err = 1022;
						}
					}
					else
					{
						err = 1022;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}


		/// <summary>
		/// Gets the number of currently defined multiple source setup.
		/// </summary>
		/// <param name="numBands">returns the number of bands defined.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint GetMultipleSourceSetupNumberOfBands(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		ref int numBands)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if (product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// The count shows the bands as they are now, including additions and deletions
					// that have not yet been committed.
					numBands = ((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.NumBands;
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}


		/// <summary>
		/// Sets the start frequency of the last band, keeping its source 1 (S11) equation and stop frequency.
		/// </summary>
		/// <param name="startFrequencyinhz">desired start frequency.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint SetStartFrequency(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		double startFrequencyinhz)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			double bandStart = 0, bandStop = 0, bandMultiplier = 0, bandOffset = 0;
			bool bandCwMode = false;
			int bandDivisor = 0;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if(product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// The last band; with no band the index is -1 and the read returns 1022.
					short band = (short)(((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.NumBands - 1);
					err = GetMultipleSourceSetupBandParameters(bridge, sessionObject, sessionId, band, LastBandSrcReceiver, ref bandStart, ref bandStop, ref bandCwMode, ref bandMultiplier, ref bandDivisor, ref bandOffset);
					if (err == retCode.PASS)
					{
						err = ConfigureMultipleSourceSrcReceiver(bridge, sessionObject, sessionId, band, LastBandSrcReceiver, startFrequencyinhz, bandStop, bandCwMode, bandMultiplier, bandDivisor, bandOffset);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}


		/// <summary>
		/// Gets the start frequency of the last band.
		/// </summary>
		/// <param name="startFrequencyinhz">desired start frequency.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint GetStartFrequency(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		ref double startFrequencyinhz)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			double bandStart = 0, bandStop = 0, bandMultiplier = 0, bandOffset = 0;
			bool bandCwMode = false;
			int bandDivisor = 0;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if(product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// The last band; with no band the index is -1 and the read returns 1022.
					short band = (short)(((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.NumBands - 1);
					err = GetMultipleSourceSetupBandParameters(bridge, sessionObject, sessionId, band, LastBandSrcReceiver, ref bandStart, ref bandStop, ref bandCwMode, ref bandMultiplier, ref bandDivisor, ref bandOffset);
					if (err == retCode.PASS)
					{
						startFrequencyinhz = bandStart;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Sets the stop frequency of the last band, keeping its source 1 (S11) equation and start frequency.
		/// </summary>
		/// <param name="stopFrequencyinhz">desired stop frequency.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint SetStopFrequency(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		double stopFrequencyinhz)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			double bandStart = 0, bandStop = 0, bandMultiplier = 0, bandOffset = 0;
			bool bandCwMode = false;
			int bandDivisor = 0;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if(product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// The last band; with no band the index is -1 and the read returns 1022.
					short band = (short)(((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.NumBands - 1);
					err = GetMultipleSourceSetupBandParameters(bridge, sessionObject, sessionId, band, LastBandSrcReceiver, ref bandStart, ref bandStop, ref bandCwMode, ref bandMultiplier, ref bandDivisor, ref bandOffset);
					if (err == retCode.PASS)
					{
						err = ConfigureMultipleSourceSrcReceiver(bridge, sessionObject, sessionId, band, LastBandSrcReceiver, bandStart, stopFrequencyinhz, bandCwMode, bandMultiplier, bandDivisor, bandOffset);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}


		/// <summary>
		/// Gets the stop frequency of the last band.
		/// </summary>
		/// <param name="stopFrequencyinhz">desired stop frequency.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint GetStopFrequency(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		ref double stopFrequencyinhz)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			double bandStart = 0, bandStop = 0, bandMultiplier = 0, bandOffset = 0;
			bool bandCwMode = false;
			int bandDivisor = 0;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if(product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// The last band; with no band the index is -1 and the read returns 1022.
					short band = (short)(((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.NumBands - 1);
					err = GetMultipleSourceSetupBandParameters(bridge, sessionObject, sessionId, band, LastBandSrcReceiver, ref bandStart, ref bandStop, ref bandCwMode, ref bandMultiplier, ref bandDivisor, ref bandOffset);
					if (err == retCode.PASS)
					{
						stopFrequencyinhz = bandStop;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Sets the CW mode of source 1 (S11) of the last band.
		/// </summary>
		/// <param name="cwMode">true/false.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint SetCWMode(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		bool cwMode)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			double bandStart = 0, bandStop = 0, bandMultiplier = 0, bandOffset = 0;
			bool bandCwMode = false;
			int bandDivisor = 0;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if(product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// The last band; with no band the index is -1 and the read returns 1022.
					short band = (short)(((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.NumBands - 1);
					err = GetMultipleSourceSetupBandParameters(bridge, sessionObject, sessionId, band, LastBandSrcReceiver, ref bandStart, ref bandStop, ref bandCwMode, ref bandMultiplier, ref bandDivisor, ref bandOffset);
					if (err == retCode.PASS)
					{
						err = ConfigureMultipleSourceSrcReceiver(bridge, sessionObject, sessionId, band, LastBandSrcReceiver, bandStart, bandStop, cwMode, bandMultiplier, bandDivisor, bandOffset);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}


		/// <summary>
		/// Gets the CW mode of source 1 (S11) of the last band.
		/// </summary>
		/// <param name="cwMode">true/false.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint GetCWMode(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		ref bool cwMode)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			double bandStart = 0, bandStop = 0, bandMultiplier = 0, bandOffset = 0;
			bool bandCwMode = false;
			int bandDivisor = 0;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if(product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					// The last band; with no band the index is -1 and the read returns 1022.
					short band = (short)(((AC_MiddleTierPublic.IApplication)sessionObject.TRApp).MultipleSource.NumBands - 1);
					err = GetMultipleSourceSetupBandParameters(bridge, sessionObject, sessionId, band, LastBandSrcReceiver, ref bandStart, ref bandStop, ref bandCwMode, ref bandMultiplier, ref bandDivisor, ref bandOffset);
					if (err == retCode.PASS)
					{
						cwMode = bandCwMode;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Sets the multiplier of srcorreceiver in band bandNum, keeping the rest of its equation and the band's range.
		/// </summary>
		/// <param name="multiplier">input.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint SetMultiplier(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		int bandNum,
		short srcorreceiver,
		int multiplier)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			double bandStart = 0, bandStop = 0, bandMultiplier = 0, bandOffset = 0;
			bool bandCwMode = false;
			int bandDivisor = 0;
			short band = (short)bandNum;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if(product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					err = GetMultipleSourceSetupBandParameters(bridge, sessionObject, sessionId, band, srcorreceiver, ref bandStart, ref bandStop, ref bandCwMode, ref bandMultiplier, ref bandDivisor, ref bandOffset);
					if (err == retCode.PASS)
					{
						err = ConfigureMultipleSourceSrcReceiver(bridge, sessionObject, sessionId, band, srcorreceiver, bandStart, bandStop, bandCwMode, multiplier, bandDivisor, bandOffset);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}


		/// <summary>
		/// Gets the multiplier of srcorreceiver in band bandNum.
		/// </summary>
		/// <param name="multiplier">input.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint GetMultiplier(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		int bandNum,
		short srcorreceiver,
		ref int multiplier)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			double bandStart = 0, bandStop = 0, bandMultiplier = 0, bandOffset = 0;
			bool bandCwMode = false;
			int bandDivisor = 0;
			short band = (short)bandNum;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if(product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					err = GetMultipleSourceSetupBandParameters(bridge, sessionObject, sessionId, band, srcorreceiver, ref bandStart, ref bandStop, ref bandCwMode, ref bandMultiplier, ref bandDivisor, ref bandOffset);
					if (err == retCode.PASS)
					{
						multiplier = (int)bandMultiplier;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Sets the divisor of srcorreceiver in band bandNum, keeping the rest of its equation and the band's range.
		/// </summary>
		/// <param name="divisor">desired divisor.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint SetDivisor(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		int bandNum,
		short srcorreceiver,
		int divisor)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			double bandStart = 0, bandStop = 0, bandMultiplier = 0, bandOffset = 0;
			bool bandCwMode = false;
			int bandDivisor = 0;
			short band = (short)bandNum;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if(product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					err = GetMultipleSourceSetupBandParameters(bridge, sessionObject, sessionId, band, srcorreceiver, ref bandStart, ref bandStop, ref bandCwMode, ref bandMultiplier, ref bandDivisor, ref bandOffset);
					if (err == retCode.PASS)
					{
						err = ConfigureMultipleSourceSrcReceiver(bridge, sessionObject, sessionId, band, srcorreceiver, bandStart, bandStop, bandCwMode, bandMultiplier, divisor, bandOffset);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}


		/// <summary>
		/// Gets the divisor of srcorreceiver in band bandNum.
		/// </summary>
		/// <param name="divisor">desired divisor.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint GetDivisor(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		int bandNum,
		short srcorreceiver,
		ref int divisor)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			double bandStart = 0, bandStop = 0, bandMultiplier = 0, bandOffset = 0;
			bool bandCwMode = false;
			int bandDivisor = 0;
			short band = (short)bandNum;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if(product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					err = GetMultipleSourceSetupBandParameters(bridge, sessionObject, sessionId, band, srcorreceiver, ref bandStart, ref bandStop, ref bandCwMode, ref bandMultiplier, ref bandDivisor, ref bandOffset);
					if (err == retCode.PASS)
					{
						divisor = bandDivisor;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		/// <summary>
		/// Sets the offset frequency of srcorreceiver in band bandNum, keeping the rest of its equation and the band's range.
		/// </summary>
		/// <param name="offsetFrequency">desired offset frequency.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint SetOffsetFrequency(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		int bandNum,
		short srcorreceiver,
		double offsetFrequency)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			double bandStart = 0, bandStop = 0, bandMultiplier = 0, bandOffset = 0;
			bool bandCwMode = false;
			int bandDivisor = 0;
			short band = (short)bandNum;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if(product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					err = GetMultipleSourceSetupBandParameters(bridge, sessionObject, sessionId, band, srcorreceiver, ref bandStart, ref bandStop, ref bandCwMode, ref bandMultiplier, ref bandDivisor, ref bandOffset);
					if (err == retCode.PASS)
					{
						err = ConfigureMultipleSourceSrcReceiver(bridge, sessionObject, sessionId, band, srcorreceiver, bandStart, bandStop, bandCwMode, bandMultiplier, bandDivisor, offsetFrequency);
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}


		/// <summary>
		/// Gets the offset frequency of srcorreceiver in band bandNum.
		/// </summary>
		/// <param name="offsetFrequency">desired offset frequency.</param>
		/// <returns> retCode.PASS if the operation is successful, else an
		/// error code is returned.
		///</returns>
		public uint GetOffsetFrequency(IBridgeClass bridge,
		ISessionObj sessionObject,
		uint sessionId,
		int bandNum,
		short srcorreceiver,
		ref double offsetFrequency)
		{
			uint err = 0;
			NIVNAProduct product = NIVNAProduct.Unassigned;
			double bandStart = 0, bandStop = 0, bandMultiplier = 0, bandOffset = 0;
			bool bandCwMode = false;
			int bandDivisor = 0;
			short band = (short)bandNum;
			try
			{
				err = bridge.ValidateSession(sessionId, out product);
				if(product == NIVNAProduct.Unassigned)
				{
					return 1022;
				}
				if (err == retCode.PASS)
				{
					err = GetMultipleSourceSetupBandParameters(bridge, sessionObject, sessionId, band, srcorreceiver, ref bandStart, ref bandStop, ref bandCwMode, ref bandMultiplier, ref bandDivisor, ref bandOffset);
					if (err == retCode.PASS)
					{
						offsetFrequency = bandOffset;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return err;
		}

		#endregion public method

		#region private method
		/// <summary>
		/// Maps a client source/receiver number to the equation group and source index used by
		/// MSEquations. S11 and S21 share group MSEqn_S1 and differ by source, while S31 is source
		/// one of MSEqn_S2. The method returns false for any other number and then leaves both ref
		/// arguments as the caller set them.
		/// </summary>
		private bool ConvertSrcReceiverTypeNumberToEnum(short srcReceiver, ref AC_MiddleTierPublic.MTEnum.MSEqnSrc msEqnSrc, ref AC_MiddleTierPublic.MTEnum.SrcEnum srcNum)
		{
			bool convertSuccessfull = true;
			switch (srcReceiver)
			{
				// The case labels cast to int so the short srcReceiver can be matched against
				// MultipleSrcBandPort values.
				case (int)AC_MiddleTierPublic.MTEnum.MultipleSrcBandPort.S11:
					msEqnSrc = AC_MiddleTierPublic.MTEnum.MSEqnSrc.MSEqn_S1;
					srcNum = AC_MiddleTierPublic.MTEnum.SrcEnum.SrcEnum_One;
					break;
				case (int)AC_MiddleTierPublic.MTEnum.MultipleSrcBandPort.S21:
					msEqnSrc = AC_MiddleTierPublic.MTEnum.MSEqnSrc.MSEqn_S1;
					srcNum = AC_MiddleTierPublic.MTEnum.SrcEnum.SrcEnum_Two;
					break;
				case (int)AC_MiddleTierPublic.MTEnum.MultipleSrcBandPort.S31:
					msEqnSrc = AC_MiddleTierPublic.MTEnum.MSEqnSrc.MSEqn_S2;
					srcNum = AC_MiddleTierPublic.MTEnum.SrcEnum.SrcEnum_One;
					break;
				default:
					convertSuccessfull = false;
					break;
			}
			return convertSuccessfull;
		}

		/// <summary>
		/// Reverse mapping by source index only: SrcEnum_Two gives S21 and every other value gives
		/// S11. The equation group is not an input, so S31 can never be produced.
		/// </summary>
		private short ConvertSrcReceiverTypeEnumToNumber(AC_MiddleTierPublic.MTEnum.SrcEnum srcEnum)
		{
			// S11 is the fallback for any source index the switch does not list.
			short srcReceiverNum = (int)AC_MiddleTierPublic.MTEnum.MultipleSrcBandPort.S11;
			switch(srcEnum)
			{
				case AC_MiddleTierPublic.MTEnum.SrcEnum.SrcEnum_One:
					srcReceiverNum = (int)AC_MiddleTierPublic.MTEnum.MultipleSrcBandPort.S11;
					break;
				case AC_MiddleTierPublic.MTEnum.SrcEnum.SrcEnum_Two:
					srcReceiverNum = (int)AC_MiddleTierPublic.MTEnum.MultipleSrcBandPort.S21;
					break;
				default:
					srcReceiverNum = (int)AC_MiddleTierPublic.MTEnum.MultipleSrcBandPort.S11;
					break;
			}
			return srcReceiverNum;
		}
		#endregion private method
	}
}
