/// <summary>
/// Four serializable options; None is first, so it is the default zero value.
/// </summary>
[System.Serializable]
public enum MovementTransferOnJumpJamVersion
{
	None,
	InitTransfer,
	PermaTransfer,
	PermaLocked,
}
