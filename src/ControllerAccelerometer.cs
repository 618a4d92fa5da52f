using UnityEngine;

/// <summary>
/// Reads the tilt of the device, in degrees, from the rest reading taken at calibration.
/// </summary>
public class ControllerAccelerometer : MonoBehaviour
{
	public CalibrationStatus calibrationStatus;
	
	// x from acceleration.y, y from acceleration.x, z 0.
	public Vector3 outputAngle;
	
	private Vector2 m_restAngle;
	
	void Update()
	{
		Vector3 acceleration = Input.acceleration;
		Vector2 angle = new Vector2(Mathf.Asin(Mathf.Clamp(acceleration.y, -1f, 1f)), Mathf.Asin(Mathf.Clamp(acceleration.x, -1f, 1f))) * Mathf.Rad2Deg;
		
		if(calibrationStatus == CalibrationStatus.NeedCalibration)
		{
			m_restAngle = angle;
			calibrationStatus = CalibrationStatus.Calibrated;
		}
		
		outputAngle = angle - m_restAngle;
	}
}
