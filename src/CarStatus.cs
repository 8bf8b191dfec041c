// State of the player's car: paused at a spot, running, out of fuel, broken or in the water.
public enum CarStatus { Pause, Run, NoFuel, Broken, Water }
