// Screen that holds an own-game banner; its name goes into the banner events.
public enum SelfAdvertisementBannerScreen { HUD, Pause, Summary, Assistance }
