using System.Xml.Schema;
using System.Xml.Serialization;
using System.Data.Entity;
using log4net;
using OmegaConsole;
using System.Security;

using PelvatraDataCommon.Helper;

using PelvatraCommon;
using AAM_DATA;
using AAM_DATA.Models;
using AAM_DAL;

using GSO_DAL;
using GSO_DATA;
using GSO_DATA.Models;
using ALERT_DAL;
using ALERT_DATA.Models;

using PelvatraDbAudit;
using PelvatraOmegaCommon;
using PelvatraOmegaCore;
using PelvatraOmega_DAL;
using PelvatraOmega_DATA;
using PelvatraAtlas_DAL;
using PelvatraAtlas_DATA;
using PelvatraAtlasHelper;
using PelvatraCommonWebApi;
using PelvatraCommonWebApiData;
using PelvatraGSO_DAL;
using PelvatraGSO_DATA;
using PelvatraGSO_DATA.Models;
using PelvatraGSOHelper;
using PelvatraOmegaDataLink;
using PelvatraOmegaHelperCPP;
using PelvatraAAM_DAL;

namespace WelmeRio
{
    partial class Program
    {
    }
}
