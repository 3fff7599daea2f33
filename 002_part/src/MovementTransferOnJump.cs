using System;
/// <summary>
/// How much of a moving floor's velocity a jumping player keeps.
/// </summary>
[Serializable]
public enum MovementTransferOnJump {
	None, // The jump is not affected by velocity of floor at all.
	InitTransfer, // Upon jumping, the velocity of the platform is added to the velocity of the player just as it jumps and then any further changes to the platform's velocity do not affect the player
	PermaTransfer, // Velocity of the platform is constantly added to the player's velocity, even after jumping
	PermaLocked // Player's velocity is set equal to the velocity of the floor (can only go the same speed as platforms)
}
