/*
 * Rolls a visual child of a ship around its local Z axis to match how hard the parent _Ship is
 * turning. Start subscribes to the parent's OnTurnValueChanged, and the handler stores a target
 * turn value. Each Update then eases _currentRoll toward that target at RollSpeed per second
 * before writing the rotation.
 */
using UnityEngine;

public class ShipRotator : MonoBehaviour
{
    private float _currentShipTurnValue;
    private float _currentRoll;
    private Transform _myTransform;
    public bool Inverted;
    public float TurnAngleWithoutRoll = 0.05f;
    public float MaxRollValueDegrees = 15.0f;
    public float RollSpeed = 1.0f;

    public void Awake()
    {
        
    }

	private void Start ()
    {
        _myTransform = gameObject.GetComponent<Transform>();
        _myTransform.parent.GetComponent<_Ship>().OnTurnValueChanged += HandleOnTurnValueChanged;
	}

	private void Update ()
    {
        UpdateRoll();
        SetShipRoll();
	}

    private void UpdateRoll()
    {
        if (_currentRoll < _currentShipTurnValue) // roll right
        {
            _currentRoll += Time.deltaTime * RollSpeed;
            if (_currentRoll > _currentShipTurnValue)
            {
                _currentRoll = _currentShipTurnValue;
            }
        }
        else if (_currentRoll > _currentShipTurnValue) // roll left
        {
            _currentRoll -= Time.deltaTime * RollSpeed;
            if (_currentRoll < _currentShipTurnValue)
            {
                _currentRoll = _currentShipTurnValue;
            }
        }
    }

    private void SetShipRoll()
    {
        // The angle is the eased turn value times MaxRollValueDegrees. A turn of 0.5 with 15 gives
        // -7.5 degrees, or 187.5 when Inverted.
        if (Inverted)
        {
            _myTransform.localRotation = Quaternion.Euler(0, 0, 180 + _currentRoll * MaxRollValueDegrees);
        }
        else
        {
            _myTransform.localRotation = Quaternion.Euler(0, 0, -(_currentRoll * MaxRollValueDegrees));
        }
    }

    private void HandleOnTurnValueChanged(float val)
    {
        // Turn values inside the open dead zone around zero give no roll; with the default 0.05, a
        // value of 0.03 becomes 0.
        if (val > -TurnAngleWithoutRoll && val < TurnAngleWithoutRoll)
        {
            _currentShipTurnValue = 0;
        }
        else
            _currentShipTurnValue = val;
    }
}
