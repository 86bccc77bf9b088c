// Stand-in for the instrument's middle tier, which can't be had here: the root factory.
using System;
using AC_MiddleTierPublic;
using AC_MiddleTierPublic.VNAException;
using MTEnum = AC_MiddleTierPublic.MTEnum;

namespace AC_MiddleTier
{
    /// <summary>The entry point of the middle tier.</summary>
    public partial class RootFactory
    {
        private static readonly RootFactory instance = new RootFactory();

        private RootFactory()
        {
        }

        public static RootFactory Instance
        {
            get { return instance; }
        }

        /// <summary>A new factory each call; any name gives the same kind of factory.</summary>
        public IObjectFactory GetFactory(string name)
        {
            return new ObjectFactory();
        }
    }

    /// <summary>
    /// Makes system controls for the chosen model. The model must be chosen before GetSystemControl.
    /// DeserializeSetup restores what the device stored in an earlier session of this process.
    /// </summary>
    public partial class ObjectFactory : IObjectFactory
    {
        private MTEnum.NIVNAModel model;
        private bool modelChosen;

        internal ObjectFactory()
        {
        }

        public MTEnum.NIVNAModel NIVNAModel
        {
            get { return model; }
            set
            {
                if (!Enum.IsDefined(typeof(MTEnum.NIVNAModel), value))
                {
                    throw new VNAArgumentException(ExceptionEnum.UnknownProductId, "There is no model " + value, "NIVNAModel");
                }
                model = value;
                modelChosen = true;
            }
        }

        public ISystemControl GetSystemControl(uint deviceId, string key)
        {
            if (!modelChosen)
            {
                throw new VNAArgumentException(ExceptionEnum.UnknownProductId, "No model chosen before GetSystemControl", "NIVNAModel");
            }
            return new SystemControl(model, deviceId, key);
        }

        public void DeserializeSetup(ISystemControl systemControl)
        {
            SystemControl system = systemControl as SystemControl;
            if (system == null)
            {
                throw new VNAArgumentException(ExceptionEnum.INVALID_PARAMETER, "DeserializeSetup needs a system control of this middle tier", "systemControl");
            }
            system.RestoreFromDeviceMemory();
        }
    }
}
