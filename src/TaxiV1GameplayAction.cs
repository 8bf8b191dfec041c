// State of the engine v1 taxi ride; CarIsEmpty is the idle state.
public enum TaxiV1GameplayAction { CarIsEmpty }
