// RUS_ENG comes first: it is what a new account holds (no language saved), and ACCOUNT.load
// leaves PUBLIC.language alone for it. UNKNOWN: not chosen yet, Root then takes the device language.
public enum Language { RUS_ENG, Russian, English, Swedish, Brazilian, UNKNOWN }
