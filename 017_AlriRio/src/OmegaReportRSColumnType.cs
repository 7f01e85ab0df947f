/*
 * Four values numbered 0 to 3; default(OmegaReportRSColumnType) is String.
 */
using System;

namespace AlriRio
{
    public enum OmegaReportRSColumnType
    {
        String,
        Date,
        Number,
        Boolean
    }
}
