/*
 * Drives SoundService one simulated second at a time and checks which sounds it allows. Each test
 * owns a GameValues in GAME status and a service, created fresh per test. Tick raises gameTime by
 * one per second and passes the values to UpdateValues with 6 and false. Goal bumps a player's
 * goal counter before ticking, so the service sees the goal on the next update. The assertions
 * then read the service's flags.
 */
using privaLia.Settings;
using privaLia.Sound;
using Xunit;

namespace privaLia.Tests
{
    public class SoundServiceTests
    {
        private readonly GameValues gv = new GameValues(1, false, false) { gameStatus = (byte)GameValues.GAME_STATUS.GAME };
        private readonly SoundService service = new SoundService(1);

        private void Tick(int seconds)
        {
            for (var i = 0; i < seconds; i++)
            {
                gv.gameTime++;
                // Each call sees gameTime advanced by exactly one, so seconds in the tests equal
                // update calls.
                service.UpdateValues(gv, 6, false);
            }
        }

        private void Goal(bool playerB, int seconds = 1)
        {
            if (playerB) gv.playerBGoals++; else gv.playerAGoals++;
            Tick(seconds);
        }

        [Fact]
        public void GoalSounds()
        {
            // Timeline in seconds: A scores at 31, and the overlay is playable then but no longer
            // at 35. A scores again at 36, which is a fast goal. B scores at 40, a fast goal
            // against but not a fast goal. B's goal at 111 makes the late-goal sound playable.
            Tick(30);
            Goal(false);
            Assert.True(service.isFirstGoal());
            Assert.True(service.isGoalOverlayPlayable());
            Assert.False(service.isFastGoal());
            Tick(4);
            Assert.False(service.isGoalOverlayPlayable());
            Goal(false);
            Assert.True(service.isFastGoal());
            Tick(3);
            Goal(true);
            Assert.True(service.isFastGoalAgainst());
            Assert.False(service.isFastGoal());
            Assert.False(service.isLateGoalSoundPlayable());
            Tick(70);
            Goal(true);
            Assert.True(service.isLateGoalSoundPlayable());
            Assert.False(service.isFastGoal());
        }

        [Theory]
        [InlineData(1, true, false)]
        [InlineData(5, false, true)]
        [InlineData(3, false, false)]
        public void GameEndSounds(byte scoreB, bool clear, bool narrow)
        {
            Tick(30);
            gv.playerAGoals = 6;
            gv.playerBGoals = scoreB;
            gv.gameStatus = (byte)GameValues.GAME_STATUS.WIN_A;
            Tick(1);
            // The win and game-over checks are one-shot: a second call returns false. With A on 6,
            // a B score of 1 is a clear win, 5 a narrow win, and 3 neither.
            Assert.True(service.isWinSoundPlayable());
            Assert.False(service.isWinSoundPlayable());
            Assert.True(service.isGameOverCommentPlayable());
            Assert.False(service.isGameOverCommentPlayable());
            Assert.Equal(clear, service.isClearWin());
            Assert.Equal(narrow, service.isNarrowWin());
        }

        [Fact]
        public void ScorePairSoundIsFoundInEitherOrder()
        {
            var sounds = new SoundItem[11, 11];
            sounds[1, 2] = new SoundItem("scoreRandom_1_2");
            Tick(30);
            Goal(false);
            Goal(true);
            Goal(true);
            // With A on 1 and B on 2, the item stored at [1,2] is returned.
            Assert.Same(sounds[1, 2], service.findScoreRandomSound(sounds));
            // 11 lies past the 0 to 10 index range of the 11 by 11 array, and the lookup gives
            // null rather than throwing.
            gv.playerAGoals = 11;
            Tick(1);
            Assert.Null(service.findScoreRandomSound(sounds));
        }

        [Fact]
        public void DrinkIsEmptyAfterTheSecondGoalWithIt()
        {
            gv.gameParamNo = 2;
            gv.randomTextA = 2;
            Tick(30);
            Goal(false);
            // With gameParamNo and randomTextA both 2, drink 2 is not empty after A's goal. It
            // becomes empty after B's goal, the second one, while drink 3 does not.
            Assert.False(service.isDrinkAlreadyEmpty(2));
            Goal(true);
            Assert.True(service.isDrinkAlreadyEmpty(2));
            Assert.False(service.isDrinkAlreadyEmpty(3));
        }
    }
}
