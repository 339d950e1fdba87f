namespace MFireDLL
{
    using System;

    public partial class MFireConfig
    {
        private const string LegacyIssue = "Issue 3: Legacy .txt configurations load";

        private void LoadControlLine1Values(string line) { throw new NotImplementedException(LegacyIssue); }
        private void LoadAirwayLine(int position, string line) { throw new NotImplementedException(LegacyIssue); }
        private void LoadJunctionLine(int position, string line) { throw new NotImplementedException(LegacyIssue); }
        private void UpdateAtmosphereJunction(int position, string line) { throw new NotImplementedException(LegacyIssue); }
        private Fan LoadFan(int position, string line) { throw new NotImplementedException(LegacyIssue); }
        private Fan AddFanData(int position, Fan fan, string line) { throw new NotImplementedException(LegacyIssue); }
        private Fire LoadFireLine(int position, string line) { throw new NotImplementedException(LegacyIssue); }
        private void LoadControlLine2Values(string line) { throw new NotImplementedException(LegacyIssue); }
        private void LoadAverageValues(string line) { throw new NotImplementedException(LegacyIssue); }
        private void LoadTimeTableEvents(string text) { throw new NotImplementedException(LegacyIssue); }
        private void LoadHRRRecordLine(Fire fire, string text) { throw new NotImplementedException(LegacyIssue); }
        private ValueType ParseFloat(string text, double fallback) { throw new NotImplementedException(LegacyIssue); }
    }
}
