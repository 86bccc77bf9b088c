using System;

namespace DorvaRio
{
    /// <summary>
    /// Interface for device description objects
    /// </summary>
    internal interface IDeviceInfo
    {

        #region Properties

        /// <summary>
        /// Hardware identifiers that describe where and which device instance is meant.
        /// </summary>
        uint PciVer {get; set;}
        uint UniqueId {get; set;}
        uint Index {get; set;}
        uint BusNum {get; set;}

        #endregion
    }
}
