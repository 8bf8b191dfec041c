// State of a fuel pump stand.
public enum City2017FuelPumpStatus { CarOut, CarIn, On, Off }
