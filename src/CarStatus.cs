// State of the player's car: running (first, so the spot status starts there), paused at a spot,
// out of fuel, broken or in the water.
public enum CarStatus { Run, Pause, NoFuel, Broken, Water }
