// Side of the road a bus stop is on.
public enum City2017BusRoutePointDirection { Left, Right }
