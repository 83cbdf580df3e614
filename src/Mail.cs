/*
 * A mail's text, amount and date, each kept as an anti-cheat obscured value.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class Mail
{
    public ObscuredString description;
    public ObscuredInt amount;
    public ObscuredInt date;
}
