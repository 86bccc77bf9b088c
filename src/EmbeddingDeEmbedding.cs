/*
 * Exposes a session-checked get/set interface for embedding and de-embedding two-port circuits,
 * tracked through a single shared instance. Each setter creates a pending circuit from the
 * session's embedding object if there is none yet, then writes one field into it.
 * AddEmbeddingDeEmbeddingTwoPortNetwork gives that pending circuit an id, appends it to the
 * session's circuit list and clears it. Getters never touch the pending circuit; they find an
 * added circuit by id in that list. So every value a caller wants to read back must be set before
 * the add call. Every public entry point starts with the same bridge session check and returns a
 * uint result code.
 */
using System;
using ObneTec.MT;
using ObneTec.MTEnum;
using lorbeRo_CommonInterfaces;
using lorbeRo_MiddleTier;
using NMathFunctions;
using CalPort = AC_MiddleTierPublic.MTEnum.CalPort;

namespace DorvaRio
{
    /// <summary>
    /// Holds one pending circuit between calls. Because the class is used through a single static
    /// instance, that pending circuit is shared by every session and caller, not kept per session.
    /// </summary>
    class EmbeddingDeEmbedding
    {
        /// <summary>
        /// Backing field for Instance(); it is null until the first call creates the object.
        /// </summary>
        private static EmbeddingDeEmbedding instance;
        /// <summary>
        /// The circuit being built by the setters. It is null before the first setter call and
        /// again after each successful add. While it is non-null, all setters write into this same
        /// object.
        /// </summary>
        ObneTec.PostProcessing.IEdeCircuit EmbedDeEmbedCicuit;

        /// <summary>
        /// Lazily creates the single instance on first use and returns that same object on every
        /// later call.
        /// </summary>
        public static EmbeddingDeEmbedding Instance()
        {
            if(instance == null)
            {
                instance = new EmbeddingDeEmbedding();
            }
            return instance;
        }

        /// <summary>
        /// Sets the calibration port of the pending circuit. Unlike the other entry points, it
        /// passes the port number into ValidateSession as well as the session id.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingPortConfig(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int16 portNumber)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                // ValidateSession yields both an error code and the product type, and both are
                // checked below.
                err = bridge.ValidateSession(sessionId, portNumber, out product);
                // An Unassigned product returns VectorStarSessionNull whatever err holds, so this
                // check comes before the success test.
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                // On any other non-success code, nothing is changed and that code is returned to
                // the caller as is.
                if (err == EmbeddingResultCode.Success)
                {
                    // Makes sure a pending circuit exists before a field is written. Without this,
                    // the first setter called after an add would dereference null.
                    CreateEmbedDeEmbedCircuitClassObjectifNull(sessionObject);
                    // Port numbers other than the two recognised ones become Port1; see
                    // ConvertPortNumbertoCalPort.
                    EmbedDeEmbedCicuit.CalPort = ConvertPortNumbertoCalPort(portNumber);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Reads the port of an already added circuit by id. A circuit that is only pending cannot
        /// be read here.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingPortConfig(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int32 circuitId, ref Int16 portNumber)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            // Placeholder passed by ref to the lookup. Because it is created before the try,
            // sessionObject and its embedding object must be non-null even when validation would
            // fail.
            var embedCicuit = sessionObject.TRApp.EmbeddingDeembedding.GetBlankCircuit();
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    // If no added circuit has this id, InvalidCircuitId is returned and portNumber
                    // keeps the value the caller passed in.
                    if (!GetEdemCircuit(sessionObject, circuitId, ref embedCicuit))
                    {
                        err = EmbeddingResultCode.InvalidCircuitId;
                    }
                    else
                    {
                        // Converts the circuit's CalPort back into the caller's numeric port form.
                        portNumber = ConversionFunctions.ConvertCalPorttoPortNumber(embedCicuit.CalPort);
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
        /// Chooses embed or de-embed for the pending circuit from a numeric code.
        /// </summary>
        public uint SetEmbeddingDeEmbedding(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int16 emdebOrDeembed)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    CreateEmbedDeEmbedCircuitClassObjectifNull(sessionObject);
                    // Any code other than the Embed or Deembed values is stored as Deembed. For
                    // example, an out-of-range code of 7 reads back later as the Deembed code.
                    EmbedDeEmbedCicuit.EmbedType = ConvertEmbedDeEmbedNumberToEnum(emdebOrDeembed);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Reads the embed/de-embed choice of an added circuit and returns it as a numeric code.
        /// </summary>
        public uint GetEmbeddingDeEmbedding(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int32 circuitId, ref Int16 emdebOrDeembed)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            var embedCicuit = sessionObject.TRApp.EmbeddingDeembedding.GetBlankCircuit();
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    if (!GetEdemCircuit(sessionObject, circuitId, ref embedCicuit))
                    {
                        err = EmbeddingResultCode.InvalidCircuitId;
                    }
                    else
                    {
                        // The stored enum is mapped back to its numeric code, with Deembed as the
                        // fallback.
                        emdebOrDeembed = ConvertEmbedDeEmbedEnumtoNumber(embedCicuit.EmbedType);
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
        /// Commits the pending circuit: it stamps the caller's id, adds the circuit to the
        /// session's list and starts over. This is the only point where values from the setters
        /// become visible to the getters and to Save.
        /// </summary>
        public uint AddEmbeddingDeEmbeddingTwoPortNetwork(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId,int id)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    // A null pending circuit means no setter has run since the last add, so there
                    // is nothing to commit.
                    if (EmbedDeEmbedCicuit != null)
                    {
                        // No uniqueness check is made on the id here. If two circuits share an id,
                        // lookups return the first one in list order.
                        EmbedDeEmbedCicuit.CircuitId = id;
                        // The list receives this same object. The field is then cleared so that
                        // later setters build a new blank circuit and do not change the one just
                        // added.
                        sessionObject.TRApp.EmbeddingDeembedding.AddEdeCircuit(EmbedDeEmbedCicuit);
                        EmbedDeEmbedCicuit = null;
                    }
                    else
                    {
                        // Returned when add is called twice in a row, or before any setter has
                        // run.
                        err = EmbeddingResultCode.EmbeddingDeEmbeddingNotInitializedInBridge;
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
        /// Stores an inductance in the pending circuit's Ind1 field. The value is written as given,
        /// with no range check.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingLCircuitInductance(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId,double inductance)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    CreateEmbedDeEmbedCircuitClassObjectifNull(sessionObject);
                    EmbedDeEmbedCicuit.Ind1 = inductance;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Reads Ind1 from the added circuit with this id. On failure, inductance keeps the
        /// caller's value.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingLCircuitInductance(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int32 circuitId, ref double inductance)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            var embedCicuit = sessionObject.TRApp.EmbeddingDeembedding.GetBlankCircuit();
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    if (!GetEdemCircuit(sessionObject, circuitId, ref embedCicuit))
                    {
                        err = EmbeddingResultCode.InvalidCircuitId;
                    }
                    else
                    {
                        inductance = embedCicuit.Ind1;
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
        /// Stores a capacitance in Cap1 of the pending circuit, with no range check.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingCCircuitCapacitance(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, double capacitance)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    CreateEmbedDeEmbedCircuitClassObjectifNull(sessionObject);
                    EmbedDeEmbedCicuit.Cap1 = capacitance;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Reads Cap1 from the added circuit with this id. On a missing id, capacitance keeps the
        /// caller's value.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingCCircuitCapacitance(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int32 circuitId, ref double capacitance)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            var embedCicuit = sessionObject.TRApp.EmbeddingDeembedding.GetBlankCircuit();
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    if (!GetEdemCircuit(sessionObject, circuitId, ref embedCicuit))
                    {
                        err = EmbeddingResultCode.InvalidCircuitId;
                    }
                    else
                    {
                        capacitance = embedCicuit.Cap1;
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
        /// Stores a resistance in the pending circuit's Resistance field as given.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingRCircuitResistance(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, double resistance)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    CreateEmbedDeEmbedCircuitClassObjectifNull(sessionObject);
                    EmbedDeEmbedCicuit.Resistance = resistance;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Reads Resistance from the added circuit found by id. The ref value is left unchanged on
        /// any error.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingRCircuitResistance(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int32 circuitId, ref double resistance)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            var embedCicuit = sessionObject.TRApp.EmbeddingDeembedding.GetBlankCircuit();
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    if (!GetEdemCircuit(sessionObject, circuitId, ref embedCicuit))
                    {
                        err = EmbeddingResultCode.InvalidCircuitId;
                    }
                    else
                    {
                        resistance = embedCicuit.Resistance;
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
        /// Stores the line impedance in LineImpedance of the pending circuit.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingTransmissionLineImpedance(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, double impedance)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    CreateEmbedDeEmbedCircuitClassObjectifNull(sessionObject);
                    EmbedDeEmbedCicuit.LineImpedance = impedance;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Reads LineImpedance of an added circuit by id.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingTransmissionLineImpedance(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int32 circuitId, ref double impedance)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            var embedCicuit = sessionObject.TRApp.EmbeddingDeembedding.GetBlankCircuit();
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    if (!GetEdemCircuit(sessionObject, circuitId, ref embedCicuit))
                    {
                        err = EmbeddingResultCode.InvalidCircuitId;
                    }
                    else
                    {
                        impedance = embedCicuit.LineImpedance;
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
        /// Stores the line length in the pending circuit's Length field.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingTransmissionLineLength(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId,double lineLength)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    CreateEmbedDeEmbedCircuitClassObjectifNull(sessionObject);
                    EmbedDeEmbedCicuit.Length = lineLength;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Reads Length from the added circuit found by id.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingTransmissionLineLength(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int32 circuitId, ref double lineLength)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            var embedCicuit = sessionObject.TRApp.EmbeddingDeembedding.GetBlankCircuit();
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    if (!GetEdemCircuit(sessionObject, circuitId, ref embedCicuit))
                    {
                        err = EmbeddingResultCode.InvalidCircuitId;
                    }
                    else
                    {
                        lineLength = embedCicuit.Length;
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
        /// Stores the line loss in LineLoss of the pending circuit.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingTransmissionLineLoss(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, double lineLoss)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    CreateEmbedDeEmbedCircuitClassObjectifNull(sessionObject);
                    EmbedDeEmbedCicuit.LineLoss = lineLoss;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Reads LineLoss of an added circuit by id.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingTransmissionLineLoss(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int32 circuitId, ref double lineLoss)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            var embedCicuit = sessionObject.TRApp.EmbeddingDeembedding.GetBlankCircuit();
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    if (!GetEdemCircuit(sessionObject, circuitId, ref embedCicuit))
                    {
                        err = EmbeddingResultCode.InvalidCircuitId;
                    }
                    else
                    {
                        lineLoss = embedCicuit.LineLoss;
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
        /// Stores the frequency at which the loss applies. The value goes into the circuit's
        /// RefFrequency field.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingTransmissionLineLossFrequency(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, double lineLossFrequency)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    CreateEmbedDeEmbedCircuitClassObjectifNull(sessionObject);
                    EmbedDeEmbedCicuit.RefFrequency = lineLossFrequency;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Reads RefFrequency back as the loss frequency of an added circuit.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingTransmissionLineLossFrequency(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int32 circuitId, ref double lineLossFrequency)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            var embedCicuit = sessionObject.TRApp.EmbeddingDeembedding.GetBlankCircuit();
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    if (!GetEdemCircuit(sessionObject, circuitId, ref embedCicuit))
                    {
                        err = EmbeddingResultCode.InvalidCircuitId;
                    }
                    else
                    {
                        lineLossFrequency = embedCicuit.RefFrequency;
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
        /// Sets the pending circuit's relative dielectric from a material code. For the Other code,
        /// the caller's numeric value is used instead.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingTransmissionLineDielectricConstant(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int16 dielectric,double dielectricOtherValue)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            // Stays 0.0 unless GetDielectricValue recognises the code.
            double dielectricVal = 0.0;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    CreateEmbedDeEmbedCircuitClassObjectifNull(sessionObject);
                    // For example, the Teflon code stores 2.26, while the Other code stores
                    // dielectricOtherValue unchanged.
                    if ((int)Dielectric.Other != dielectric)
                    {
                        // The boolean result is not checked. A code matching none of the four
                        // named materials and not equal to Other therefore leaves dielectricVal at
                        // 0.0, and 0.0 is what gets stored.
                        GetDielectricValue(dielectric, ref dielectricVal);
                        EmbedDeEmbedCicuit.RelDielectric = dielectricVal;
                    }
                    else
                    {
                        // dielectricOtherValue is used only on this branch and is ignored for the
                        // named materials.
                        EmbedDeEmbedCicuit.RelDielectric = dielectricOtherValue;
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
        /// Turns an added circuit's stored dielectric number back into a material code. It also
        /// gives the raw number when no named material matches.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingTransmissionLineDielectricConstant(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int32 circuitId, ref Int16 dielectric, ref double dielectricOtherValue)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            var embedCicuit = sessionObject.TRApp.EmbeddingDeembedding.GetBlankCircuit();
            // Receives the enum form from GetDielectricName. Only the numeric code is passed back
            // to the caller.
            DielectricEnum dielectricEnum = DielectricEnum.Air;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    if (!GetEdemCircuit(sessionObject, circuitId, ref embedCicuit))
                    {
                        err = EmbeddingResultCode.InvalidCircuitId;
                    }
                    else
                    {
                        // dielectric is set to one of the five codes. A stored 2.26 gives the
                        // Teflon code, while 3.0 gives Other.
                        if (GetDielectricName(embedCicuit.RelDielectric, ref dielectricEnum, ref dielectric))
                        {
                            // dielectricOtherValue is written only for Other. For a named material
                            // it keeps whatever the caller passed in.
                            if ((int)Dielectric.Other == dielectric)
                            {
                                dielectricOtherValue = embedCicuit.RelDielectric;
                            }
                        }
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
        /// Records the S2P file path on the pending circuit. The file itself is not opened or
        /// checked here.
        /// </summary>
        public uint LoadEmbeddingDeEmbeddingS2PFile(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, string s2pFileNameWithPath)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    CreateEmbedDeEmbedCircuitClassObjectifNull(sessionObject);
                    EmbedDeEmbedCicuit.S2PFile = s2pFileNameWithPath;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Stores whether the S2P file's port assignment is swapped, in IsSwapPort of the pending
        /// circuit.
        /// </summary>
        public uint SetEmbeddingDeEmbeddingS2PFileSwapPortAssignment(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, bool swapPortAssignment)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    CreateEmbedDeEmbedCircuitClassObjectifNull(sessionObject);
                    EmbedDeEmbedCicuit.IsSwapPort = swapPortAssignment;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Reads IsSwapPort from an added circuit found by id.
        /// </summary>
        public uint GetEmbeddingDeEmbeddingS2PFileSwapPortAssignment(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, Int32 circuitId, ref bool swapPortAssignment)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            // If the id lookup fails, this blank circuit is discarded and swapPortAssignment is
            // left as passed.
            var embedCicuit = sessionObject.TRApp.EmbeddingDeembedding.GetBlankCircuit();
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    if (!GetEdemCircuit(sessionObject, circuitId, ref embedCicuit))
                    {
                        err = EmbeddingResultCode.InvalidCircuitId;
                    }
                    else
                    {
                        swapPortAssignment = embedCicuit.IsSwapPort;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        public uint ApplyEmbeddingDeEmbedding(IBridgeClass bridge, ISessionObj sessionObject, uint sessionId)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    err = EmbeddingResultCode.NotYetImplemented;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Has the session's embedding object write its circuit list to the given path. The pending
        /// circuit held here is not passed, so values set without a following add are not part of
        /// the save.
        /// </summary>
        public uint SaveEmbeddingDeEmbedding(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, string fileNameWithPath)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    sessionObject.TRApp.EmbeddingDeembedding.SaveCircuits(fileNameWithPath);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Asks the session application's embedding object to read circuits from the given path.
        /// The pending circuit held by this instance is left as it is.
        /// </summary>
        public uint RecallEmbeddingDeEmbedding(IBridgeClass bridge, ISessionObj sessionObject, 
            uint sessionId, string fileNameWithPath)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    sessionObject.TRApp.AppAccessPoint.EmbeddingDeembedding.RecallCircuits(fileNameWithPath);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Switches embedding/de-embedding on or off through the session's IsOn flag. This is
        /// independent of whether any circuit has been added.
        /// </summary>
        public uint EnableEmbeddingDeEmbedding(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId, bool enable)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    sessionObject.TRApp.EmbeddingDeembedding.IsOn = enable;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Reads the session's IsOn flag into isEnabled. The flag is left unchanged when validation
        /// fails.
        /// </summary>
        public uint IsEmbeddingDeEmbeddingEnabled(IBridgeClass bridge, ISessionObj sessionObject,
            uint sessionId,ref bool isEnabled)
        {
            uint err = 0;
            NIVNAProduct product = NIVNAProduct.Unassigned;
            try
            {
                err = bridge.ValidateSession(sessionId, out product);
                if (product == NIVNAProduct.Unassigned)
                {
                    return EmbeddingResultCode.VectorStarSessionNull;
                }
                if (err == EmbeddingResultCode.Success)
                {
                    isEnabled = sessionObject.TRApp.EmbeddingDeembedding.IsOn;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return err;
        }

        /// <summary>
        /// Maps a numeric port to CalPort by comparing it with the CalPorts enum values. It is
        /// static and is used only by SetEmbeddingDeEmbeddingPortConfig here.
        /// </summary>
        public static CalPort ConvertPortNumbertoCalPort(Int16 portNumber)
        {
            if ((int)CalPorts.Port1 == portNumber)
            {
                return CalPort.Port1;
            }
            else if ((int)CalPorts.Port2 == portNumber)
            {
                return CalPort.Port2;
            }
            else
            {
                // Any number that matches neither Port1 nor Port2 falls back to Port1, so no error
                // is reported for an unknown port.
                return CalPort.Port1;
            }
        }

        /// <summary>
        /// Converts the numeric embed code into EmbedType, with Deembed as the default.
        /// </summary>
        EmbedType ConvertEmbedDeEmbedNumberToEnum(Int16 embedDeEmbed)
        {
            if ((int)EmbedDeEmbed.Embed == embedDeEmbed)
            {
                return EmbedType.Embed;
            }
            else if ((int)EmbedDeEmbed.Deembed == embedDeEmbed)
            {
                return EmbedType.Deembed;
            }
            else
            {
                // Unrecognised codes take the same result as Deembed.
                return EmbedType.Deembed;
            }
        }

        /// <summary>
        /// The inverse of ConvertEmbedDeEmbedNumberToEnum. Going number to enum and back returns
        /// the same code for Embed and Deembed, and the Deembed code for anything else.
        /// </summary>
        Int16 ConvertEmbedDeEmbedEnumtoNumber(EmbedType embedDeEmbed)
        {
            Int16 embedDeEmbedVal = 0;
            switch (embedDeEmbed)
            {
                case EmbedType.Embed:
                    {
                        embedDeEmbedVal = (Int16)EmbedDeEmbed.Embed;
                    }
                    break;
                case EmbedType.Deembed:
                    {
                        embedDeEmbedVal = (Int16)EmbedDeEmbed.Deembed;
                    }
                    break;
                // Covers any other EmbedType value by reporting it as Deembed.
                default:
                    {
                        embedDeEmbedVal = (Int16)EmbedDeEmbed.Deembed;
                    }
                    break;
            }
            return embedDeEmbedVal;
        }

        /// <summary>
        /// Lazily creates the pending circuit from the given session. If a circuit is already
        /// pending, it is kept even when a different session calls.
        /// </summary>
        void CreateEmbedDeEmbedCircuitClassObjectifNull(ISessionObj sessionObject)
        {
            if (null == EmbedDeEmbedCicuit)
            {
                EmbedDeEmbedCicuit = sessionObject.TRApp.EmbeddingDeembedding.GetBlankCircuit();
            }
        }

        /// <summary>
        /// Maps a material code to the numeric dielectric stored on a circuit. It returns false and
        /// leaves dielectricVal untouched for any other code, including Other.
        /// </summary>
        bool GetDielectricValue(Int16 dielectric, ref double dielectricVal)
        {
            bool retVal = true;
            switch (dielectric)
            {
                case (Int16)Dielectric.Air:
                    {
                        dielectricVal = 1.000649;
                    }
                    break;
                case (Int16)Dielectric.Teflon:
                    {
                        dielectricVal = 2.26;
                    }
                    break;
                case (Int16)Dielectric.Sapphire:
                    {
                        dielectricVal = 2.1;
                    }
                    break;
                case (Int16)Dielectric.Alumina:
                    {
                        dielectricVal = 1.69;
                    }
                    break;       
                // This path is also taken for the Other code, which the caller handles before
                // calling.
                default:
                    {
                        retVal = false;
                    }
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// The reverse of GetDielectricValue. It matches a stored dielectric number against the
        /// four material values and falls back to Other.
        /// </summary>
        bool GetDielectricName(double dielectricValue, ref DielectricEnum dielectricEnum, 
            ref Int16 dielectricEnumValue)
        {
            bool retVal = true;
            // The comparisons use exact double equality. Only a value identical to one written by
            // GetDielectricValue matches, and anything else, however close, becomes Other.
            if (dielectricValue == 1.000649)
            {
                dielectricEnum = DielectricEnum.Air;
                dielectricEnumValue = (Int16)Dielectric.Air;
            }
            else if (dielectricValue == 2.26)
            {
                dielectricEnum = DielectricEnum.Teflon;
                dielectricEnumValue = (Int16)Dielectric.Teflon;
            }
            else if (dielectricValue == 2.1)
            {
                dielectricEnum = DielectricEnum.Sapphire;
                dielectricEnumValue = (Int16)Dielectric.Sapphire;
            }
            else if (dielectricValue == 1.69)
            {
                dielectricEnum = DielectricEnum.Alumina;
                dielectricEnumValue = (Int16)Dielectric.Alumina;
            }
            else
            {
                // Catches every value that matches no named material, including 0.0 from an
                // unrecognised code in the setter.
                dielectricEnum = DielectricEnum.Other;
                dielectricEnumValue = (Int16)Dielectric.Other;
            }
            // Every input ends in one branch, so the method returns true and both ref outputs are
            // always written.
            return retVal;
        }

        /// <summary>
        /// Finds an added circuit by id in the session's embedding list and hands it back through
        /// edemCircuit. It returns true on a match; on a miss, edemCircuit is left as passed.
        /// </summary>
        bool GetEdemCircuit(ISessionObj sessionObject,
            Int32 circuitId, ref ObneTec.PostProcessing.IEdeCircuit edemCircuit)
        {
            bool retVal = false;
            // An empty list returns false at once without scanning.
            if (sessionObject.TRApp.EmbeddingDeembedding.EmbedList.Count > 0)
            {
                ObneTec.PostProcessing.IEdeCircuit edemCircuitTemp =
                    sessionObject.TRApp.EmbeddingDeembedding.GetBlankCircuit();

                // Linear scan in list order, so lookup time grows with the number of added
                // circuits.
                for (int listIndex = 0; listIndex < sessionObject.TRApp.EmbeddingDeembedding.EmbedList.Count; listIndex++)
                {
                    edemCircuitTemp = sessionObject.TRApp.EmbeddingDeembedding.EmbedList[listIndex];
                    
                    // The first circuit whose id matches wins, and the loop stops there. Later
                    // circuits with a duplicate id are never returned.
                    if (edemCircuitTemp.CircuitId == circuitId)
                    {
                        retVal = true;
                        edemCircuit = edemCircuitTemp;
                        break;
                    }
                }
                // Reached when the scan ends with no match; the caller turns this false into
                // InvalidCircuitId.
                if (!retVal)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }
}
