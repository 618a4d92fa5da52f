public enum CalibrationStatus
{
	NeedCalibration,
	Calibrated
}
