// Kind of reward the bonus screen gives.
public enum BonusType { Cash, Fuel, Health }
