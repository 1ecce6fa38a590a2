using CoreGameWords;
using CoreGameWords.DailyChallenge;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The daily challenge calendar (build index 5, "DailyChallenge").
    /// </summary>
    public static class ChallengeScene
    {
        public static void Build()
        {
            GameObject canvas = Scenes.Basics();
            MenuScene.Effects();
            // Built without a parent, the controller sits outside the canvas.
            Host.Build.Node<DailyChallengeSceneController>("DailyChallengeSceneController");

            GameObject root = Host.Build.Node("Calendar", canvas);
            // The calendar root needs a RectTransform to take part in the canvas layout.
            root.AddComponent<RectTransform>();
            DailyChallengeCalendarView calendar = root.AddComponent<DailyChallengeCalendarView>();
            calendar.MonthText = Host.Build.Label(root, "Month");
            calendar.MonthButtonPrevius = Host.Build.Node<Button>("PreviousMonth", root);
            calendar.MonthButtonNext = Host.Build.Node<Button>("NextMonth", root);

            GameObject week = Host.Build.Node("WeekDays", root);
            // Weeks start on Monday, and each label's text equals its node name.
            foreach (string day in new[] { "Mo", "Tu", "We", "Th", "Fr", "Sa", "Su" })
            {
                WeekDayIconView view = Host.Build.Node<WeekDayIconView>(day, week);
                view.weekText = view.gameObject.AddComponent<Text>();
                view.weekText.text = day;
            }

            calendar.daysContainer = Host.Build.Node<RectTransform>("Days", root);
            calendar.dayPrefab = DayIcon();

            GameObject goals = Host.Build.Node("MonthGoals", root);
            calendar.MonthReward1TaskText = Host.Build.Label(goals, "Stars1");
            calendar.MonthReward2TaskText = Host.Build.Label(goals, "Stars2");
            calendar.MonthReward3TaskText = Host.Build.Label(goals, "Stars3");
            // Each goal marker is a label kept as a GameObject so it can be shown or hidden whole.
            calendar.MonthReward1 = Host.Build.Label(goals, "Goal1", "reached").gameObject;
            calendar.MonthReward2 = Host.Build.Label(goals, "Goal2", "reached").gameObject;
            calendar.MonthReward3 = Host.Build.Label(goals, "Goal3", "reached").gameObject;

            GameObject today = Host.Build.Node("Today", root);
            calendar.DayText = Host.Build.Label(today, "Date");
            calendar.DayRewardText = Host.Build.Label(today, "Reward");
            // The three slots are filled by the loop below as Level1 to Level3.
            calendar.dayLevelsIcons = new LevelIconView[3];
            for (int i = 0; i < 3; i++)
            {
                LevelIconView level = Host.Build.Node<LevelIconView>("Level" + (i + 1), today);
                level.levelNumber = Host.Build.Label(level.gameObject, "Number");
                level.starIcon = Host.Build.Label(level.gameObject, "Star", "*").gameObject;
                level.completedIcon = Host.Build.Label(level.gameObject, "Done", "done").gameObject;
                calendar.dayLevelsIcons[i] = level;
            }
            // The play button comes from MenuScene.Play in challenge mode; only its Button is
            // kept.
            calendar.PlayButton = MenuScene.Play(today, "Play", GameController.GAME_MODE.CHALLENGE).GetComponent<Button>();

            // As in the pause dialog, ButtonPlay's gotoIndex is left as it is.
            Host.Build.Node<Button>("Home", canvas).gameObject.AddComponent<ButtonPlay>();
        }

        /// <summary>
        /// One day of the calendar: its date, up to three stars and the mark of the selected day.
        /// </summary>
        static DayIconView DayIcon()
        {
            GameObject prefab = Engine.NewPrefab("Day");
            // The Button makes each day cell clickable.
            prefab.AddComponent<Button>();
            DayIconView day = prefab.AddComponent<DayIconView>();
            day.levelNumber = Host.Build.Label(prefab, "Date");
            day.star1Icon = Host.Build.Label(prefab, "Star1", "*").gameObject;
            day.star2Icon = Host.Build.Label(prefab, "Star2", "*").gameObject;
            day.star3Icon = Host.Build.Label(prefab, "Star3", "*").gameObject;
            day.selectedIcon = Host.Build.Label(prefab, "Today", "today").gameObject;
            return day;
        }
    }
}
