using MelonLoader;

[assembly: MelonInfo(typeof(NetWorth.NetWorthCore), "Net Worth", "1.0.0", "DORVIREX")]
