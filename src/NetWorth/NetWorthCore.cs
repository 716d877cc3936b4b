/*
 * Polls the game's money manager once a second during gameplay and draws a net-worth panel with
 * IMGUI every frame. OnUpdate reads worth, cash and bank into shared static fields. It also
 * records a flash when worth moves by at least 1 and queues milestone toasts. Draw only reads
 * those fields and eases the painted figure toward the latest worth. A scene unload clears the
 * session baseline, and the toggle key cycles the saved display mode.
 */
using Il2CppScheduleOne.DevUtilities;
using Il2CppScheduleOne.Money;
using Il2CppScheduleOne.PlayerScripts;
using MelonLoader;
using UnityEngine;
using DORVIREX.PrivonorCommon;

namespace NetWorth
{
    public sealed class NetWorthCore : MelonMod
    {
        static MelonPreferences_Entry<int> _mode;
        static MelonPreferences_Entry<string> _corner;
        static MelonPreferences_Entry<string> _key;
        static MelonPreferences_Entry<bool> _milestones;
        static MelonPreferences_Category _cat;
        /// <summary>
        /// Default only; OnInitializeMelon replaces it by parsing the ToggleKey preference, with N
        /// as the fallback, and nothing else reassigns it.
        /// </summary>
        static KeyCode _toggle = KeyCode.N;

        static bool _have;
        /// <summary>
        /// _shown is the eased figure that gets painted, _next is the unscaled time of the next
        /// poll, and _start is the session baseline, NaN until the first reading.
        /// </summary>
        static float _worth, _cash, _bank, _shown, _next, _start = float.NaN;
        /// <summary>
        /// Starting at -100 puts the last flash well in the past, so nothing flashes before the
        /// first real change.
        /// </summary>
        static float _flashAt = -100, _deltaShown;
        /// <summary>
        /// NaN means there is no previous reading yet, so the first reading cannot trigger a flash.
        /// </summary>
        static float _lastWorth = float.NaN;

        // milestone toasts
        static readonly float[] Marks = { 10000f, 50000f, 100000f, 250000f, 500000f, 1000000f, 5000000f, 10000000f, 50000000f, 100000000f };
        /// <summary>
        /// Index of the highest mark already passed, or -1 for none; toasts go only to marks above
        /// it.
        /// </summary>
        static int _markIndex = -1;
        static string _toast = "";
        static float _toastAt = -100f;

        public override void OnInitializeMelon()
        {
            _cat = MelonPreferences.CreateCategory("NetWorth", "Net Worth");
            _mode = _cat.CreateEntry("Mode", 0, "Display", "0 = full panel, 1 = compact (one line), 2 = hidden. The toggle key cycles these.");
            _corner = _cat.CreateEntry("Corner", "TopRight", "Corner", "TopRight, TopLeft, BottomRight or BottomLeft.");
            _key = _cat.CreateEntry("ToggleKey", "N", "Toggle key", "Cycles full / compact / hidden.");
            _milestones = _cat.CreateEntry("Milestones", true, "Milestone pop-ups", "A pop-up when your net worth passes $10k, $50k, $100k, $250k, $500k, $1M and up.");
            _toggle = Keys.Parse(_key.Value, KeyCode.N);
            LoggerInstance.Msg($"Net Worth loaded. Press {_toggle} to switch between full, compact and hidden.");
        }

        public override void OnSceneWasUnloaded(int buildIndex, string sceneName)
        {
            // Clearing these makes the first reading after a new scene a fresh start: a new
            // baseline, no flash against the previous save's worth, and milestones primed again.
            _have = false;
            _start = float.NaN;
            _lastWorth = float.NaN;
            _markIndex = -1;
        }

        static bool? _schedule2Loaded;

        /// <summary>
        /// The result is cached after the first call; while a melon with that name is registered,
        /// OnGUI draws nothing.
        /// </summary>
        static bool Schedule2Loaded()
        {
            if (_schedule2Loaded != null) return _schedule2Loaded.Value;
            bool has = false;
            try
            {
                foreach (var m in MelonBase.RegisteredMelons)
                    if (m?.Info != null && m.Info.Name == "Schedule 2.0") has = true;
            }
            catch { }
            // Stores the result in the cache and returns it in one step.
            return (bool)(_schedule2Loaded = has);
        }

        public override void OnUpdate()
        {
            try
            {
                // This runs before the key check, so the toggle does nothing outside gameplay.
                if (!InGame()) { _have = false; return; }
                if (Keys.Down(_toggle))
                {
                    // Cycles 0 to 1 to 2 and back to 0, and saves at once so the mode persists.
                    _mode.Value = (_mode.Value + 1) % 3;
                    _cat.SaveToFile(false);
                }
                // The key is read every frame, but money is read only once per second of unscaled
                // time, so polling continues when the time scale is zero.
                if (Time.unscaledTime < _next) return;
                _next = Time.unscaledTime + 1f;

                var mm = NetworkSingleton<MoneyManager>.Instance;
                if (mm == null) return;
                _worth = mm.GetNetWorth();
                _cash = mm.cashBalance;
                _bank = mm.onlineBalance;
                // On the first reading of a session, the painted figure snaps with no easing and
                // an existing baseline is kept. Every milestone already reached is marked as
                // passed so loading a rich save shows no toast; for example, a worth of 60000
                // gives index 1.
                if (!_have)
                {
                    _have = true;
                    _shown = _worth;
                    if (float.IsNaN(_start)) _start = _worth;
                    _markIndex = -1;
                    for (int i = 0; i < Marks.Length; i++) if (_worth >= Marks[i]) _markIndex = i;
                }
                // Changes under 1 are ignored; _deltaShown keeps its sign, which picks the accent
                // and flash colour.
                if (!float.IsNaN(_lastWorth) && Mathf.Abs(_worth - _lastWorth) >= 1f)
                {
                    _flashAt = Time.unscaledTime;
                    _deltaShown = _worth - _lastWorth;
                }
                _lastWorth = _worth;

                if (_milestones.Value)
                {
                    // A while loop lets one jump advance past several marks, but only the last
                    // mark's text survives. For example, going from 40000 to 120000 moves the
                    // index to 2 and the toast reads $100k. While milestones are off, the index
                    // does not advance.
                    while (_markIndex + 1 < Marks.Length && _worth >= Marks[_markIndex + 1])
                    {
                        _markIndex++;
                        _toast = "You passed " + Short(Marks[_markIndex]) + " in net worth!";
                        _toastAt = Time.unscaledTime;
                    }
                }
            }
            catch { }
        }

        static bool InGame()
        {
            // Any exception while probing counts as not in game.
            try { return Player.Local != null && NetworkSingleton<MoneyManager>.Instance != null && !FortifyApi.LoadingScreenUp(); }
            catch { return false; }
        }
        static bool MenuOpen()
        {
            // Open game UI, or a visible cursor that is not locked, hides the panel.
            try { var pc = PlayerSingleton<PlayerCamera>.Instance; if (pc != null && pc.ActiveUIElementCount > 0) return true; } catch { }
            return Cursor.visible && Cursor.lockState != CursorLockMode.Locked;
        }

        /// <summary>
        /// The sign goes before the symbol and thousands are grouped with no decimals: -1234.4
        /// gives -$1,234 in an English culture.
        /// </summary>
        static string Money(float v) { return (v < 0 ? "-$" : "$") + Mathf.Abs(v).ToString("N0"); }
        static string Short(float v)
        {
            // A whole number of millions drops the decimal, so 1000000 gives $1M, while other
            // millions keep one decimal, so 2500000 gives $2.5M.
            if (v >= 1000000) return "$" + (v / 1000000f).ToString(v % 1000000 == 0 ? "0" : "0.#") + "M";
            // Below a million the value is shown in whole thousands: 250000 gives $250k.
            return "$" + (v / 1000f).ToString("0") + "k";
        }

        public override void OnGUI()
        {
            // Nothing is drawn until OnUpdate has taken a first reading, or in mode 2.
            if (!_have || _mode.Value == 2 || Schedule2Loaded() || MenuOpen()) return;
            try { Draw(); } catch { }
        }

        static void Draw()
        {
            // The layout is written for a 1080-pixel screen height; at 1440 every size is
            // multiplied by 1.333.
            float scale = Screen.height / 1080f;
            // Frame-rate-independent easing closes 1 - e^(-6dt) of the gap each frame, about 9.5%
            // at 60 fps. The next line snaps once within 1 so the figure lands exactly.
            _shown = Mathf.Lerp(_shown, _worth, 1f - Mathf.Exp(-Time.unscaledDeltaTime * 6f));
            if (Mathf.Abs(_shown - _worth) < 1f) _shown = _worth;

            bool compact = _mode.Value == 1;
            float w = (compact ? 250f : 300f) * scale;
            float h = (compact ? 40f : 132f) * scale;
            // Any value containing "left" or "bottom" moves the panel; unknown values fall back to
            // the top right.
            string c = (_corner.Value ?? "TopRight").ToLowerInvariant();
            float x = c.Contains("left") ? 20 * scale : Screen.width - w - 20 * scale;
            float y = c.Contains("bottom") ? Screen.height - h - 130 * scale : 70 * scale;
            var r = new Rect(x, y, w, h);

            Color bg = new Color(0.03f, 0.06f, 0.13f, 0.74f);
            Color green = new Color(0.40f, 0.95f, 0.50f);
            Color red = new Color(1.00f, 0.42f, 0.38f);
            Color dim = new Color(0.65f, 0.70f, 0.80f);

            // Goes from 1 at the change down to 0 after 1.2 seconds; the overlay alpha peaks at
            // 0.22.
            float t = Mathf.Clamp01(1f - (Time.unscaledTime - _flashAt) / 1.2f);

            Ui.Fill(r, bg);
            // The accent bar takes its colour from the sign of the most recent change.
            Ui.Fill(new Rect(r.x, r.y, 3f * scale, r.height), _deltaShown >= 0 ? green : red);
            if (t > 0f)
            {
                var f = _deltaShown >= 0 ? green : red; f.a = t * 0.22f;
                Ui.Fill(r, f);
            }

            if (compact)
            {
                Ui.Text(new Rect(r.x + 14 * scale, r.y, w - 24 * scale, h), "NET WORTH", Mathf.RoundToInt(12 * scale), dim, TextAnchor.MiddleLeft, true);
                Ui.Text(new Rect(r.x, r.y, w - 12 * scale, h), Money(_shown), Mathf.RoundToInt(20 * scale), Color.white, TextAnchor.MiddleRight, true);
            }
            else
            {
                Ui.Text(new Rect(r.x + 16 * scale, r.y + 8 * scale, w, 18 * scale), "NET WORTH", Mathf.RoundToInt(12 * scale), new Color(1f, 0.60f, 0.15f), TextAnchor.MiddleLeft, true);
                Ui.Text(new Rect(r.x + 16 * scale, r.y + 26 * scale, w - 28 * scale, 40 * scale), Money(_shown), Mathf.RoundToInt(32 * scale), Color.white, TextAnchor.MiddleLeft, true);
                // Uses the raw worth, not the eased one, so this line jumps while the big figure
                // glides.
                float sinceLoad = _worth - _start;
                string dir = sinceLoad >= 0 ? "+" : "-";
                Ui.Text(new Rect(r.x + 16 * scale, r.y + 66 * scale, w - 28 * scale, 20 * scale),
                    dir + Money(Mathf.Abs(sinceLoad)).Replace("-", "") + "  since you loaded in",
                    Mathf.RoundToInt(13 * scale), sinceLoad >= 0 ? green : red, TextAnchor.MiddleLeft, true);
                Ui.Fill(new Rect(r.x + 16 * scale, r.y + 92 * scale, w - 32 * scale, 1f * scale), new Color(1, 1, 1, 0.12f));
                // Splits the inner width into two equal columns for cash and bank.
                float cw = (w - 32 * scale) / 2f;
                Ui.Text(new Rect(r.x + 16 * scale, r.y + 98 * scale, cw, 14 * scale), "CASH", Mathf.RoundToInt(10 * scale), dim, TextAnchor.MiddleLeft, true);
                Ui.Text(new Rect(r.x + 16 * scale, r.y + 110 * scale, cw, 18 * scale), Money(_cash), Mathf.RoundToInt(15 * scale), Color.white, TextAnchor.MiddleLeft, true);
                Ui.Text(new Rect(r.x + 16 * scale + cw, r.y + 98 * scale, cw, 14 * scale), "BANK", Mathf.RoundToInt(10 * scale), dim, TextAnchor.MiddleLeft, true);
                Ui.Text(new Rect(r.x + 16 * scale + cw, r.y + 110 * scale, cw, 18 * scale), Money(_bank), Mathf.RoundToInt(15 * scale), Color.white, TextAnchor.MiddleLeft, true);
            }

            // milestone toast: a centre banner that fades
            float age = Time.unscaledTime - _toastAt;
            if (age < 4f && _toast.Length > 0)
            {
                // Fades in over the first 0.25 seconds and out over the last 0.5; at age 0.1 the
                // alpha is 1 × 0.4 = 0.4.
                float a = Mathf.Clamp01((4f - age) * 2f) * Mathf.Clamp01(age * 4f);
                var tr = new Rect(Screen.width / 2f - 260 * scale, 130 * scale, 520 * scale, 56 * scale);
                Ui.Fill(tr, new Color(0.03f, 0.06f, 0.13f, 0.85f * a));
                Ui.Fill(new Rect(tr.x, tr.y, tr.width, 3f * scale), new Color(0.40f, 0.95f, 0.50f, a));
                Ui.Text(tr, _toast, Mathf.RoundToInt(22 * scale), new Color(1f, 1f, 1f, a), TextAnchor.MiddleCenter, true);
            }
        }
    }
}
