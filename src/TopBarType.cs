/*
 * Which screen a top bar sits on: the lobby shows the settings button, other screens the home
 * button.
 */

public enum TopBarType
{
    Dating,
    BingoTime,
}
