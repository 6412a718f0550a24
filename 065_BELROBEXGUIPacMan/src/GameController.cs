using BELROBEX.GUIModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace BELROBEX.GUI.PacMan
{
    /// <summary>
    /// Manages the main game logic
    /// </summary>
    internal class GameController
    {
        // Brushes and pens
        private static readonly SolidColorBrush DefaultTextBrush = new SolidColorBrush(Colors.White);
        private static readonly SolidColorBrush GameOverTextBrush = new SolidColorBrush(Colors.Red);
        private static readonly Typeface Typeface = new Typeface(new FontFamily("Calibri"), FontStyles.Normal, FontWeights.Heavy, FontStretches.Expanded);
        private GameGraph gameGraph;
        private CharacterPacMan pacMan;

        private const int NumberExtraLives = 2;
        private const int GhostBaseKillPoints = 200;

        /// <summary>
        /// Current game state, only play (read "process input") during GameState::Play
        /// </summary>
        public GameState GameState { get; private set; }

        /// <summary>
        /// The graph of nodes pacman moves on and ghosts search
        /// </summary>
        public GameGraph GameGraph
        {
            get { return gameGraph; }
            private set
            {
                // Dispose of old game graph
                GameGraph?.Dispose();
                gameGraph = value;
            }
        }

        /// <summary>
        /// Player character
        /// </summary>
        public CharacterPacMan PacMan
        {
            get { return pacMan; }
            private set
            {
                // Dispose of old pacman
                PacMan?.Dispose();
                pacMan = value;
            }
        }

        /// <summary>
        /// Enemies
        /// </summary>
        private List<CharacterGhost> Ghosts { get; } = new List<CharacterGhost>();

        /// <summary>
        /// Game items
        /// </summary>
        private PickUpCollection PickUps { get; set; }

        /// <summary>
        /// Visuals containing the game elements
        /// </summary>
        private DrawingVisual GameVisuals { get; } = new DrawingVisual();

        /// <summary>
        /// Visuals containing the ui elements
        /// </summary>
        private DrawingVisual UiVisuals { get; } = new DrawingVisual();

        /// <summary>
        /// Player's score
        /// </summary>
        public int Score { get; set; }

        /// <summary>
        /// Player's number of times remaining to respawn
        /// </summary>
        public int NumberLivesRemaining { get; set; } = NumberExtraLives;

        /// <summary>
        /// Translate transform applied to the visuals in order to stay focused on PacMan
        /// </summary>
        private TranslateTransform TranslateTransform { get; set; } = new TranslateTransform();

        /// <summary>
        /// Amount of ghosts a PacMan kills before being respawned
        /// </summary>
        private int Multiplier { get; set; }

        /// <summary>
        /// Hierarchical parent of the the game visual
        /// </summary>
        private UIElement Parent => GameVisuals.Parent as UIElement;

        public GameController()
        {
            // Rebuild the game graph when layout changes
            BELROBEX.GUIModel.Statics.ItsIModel.GraphsLayoutService.GraphLayoutChanged += OnGraphLayoutChanged;
        }


        #region IDisposable Support

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    BELROBEX.GUIModel.Statics.ItsIModel.GraphsLayoutService.GraphLayoutChanged -= OnGraphLayoutChanged;

                    // Main game resources are disposed of in Reset()
                    Reset();

                    // Cleanup util objects
                    TranslateTransform = null;
                }

                // disposed state is set to true.
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // do not change the code in this method
            Dispose(true);
        }

        #endregion


        /// <summary>
        /// Initializes the game by starting to draw it
        /// </summary>
        /// <param name="visualCollection">Game visuals and ui visuals are added to this</param>
        public void Init(VisualCollection visualCollection)
        {
            // Each visual is added only if absent, so calling Init again does not add duplicates.
            if (!visualCollection.Contains(GameVisuals))
            {
                visualCollection.Add(GameVisuals);
            }

            if (!visualCollection.Contains(UiVisuals))
            {
                visualCollection.Add(UiVisuals);
            }

            InitGameGraph();
        }

        private void Reset()
        {
            GameState = GameState.Menu;

            // No PacMan
            PacMan = null;

            // Dispose ghosts
            foreach (CharacterGhost g in Ghosts)
            {
                g.Dispose();
            }
            Ghosts.Clear();

            // Setting node property is ok as nodes get disposed anyhow
            PickUps?.Dispose();
        }

        private void InitGameGraph()
        {
            // Don't interrupt gameplay by reloading level layout
            if (GameState != GameState.Menu)
            {
                return;
            }

            // Reset transform
            GameVisuals.Transform = TranslateTransform = new TranslateTransform();

            IGameGraphBuilder gameGraphBuilder = new LayoutGameGraphBuilder(BELROBEX.GUIModel.Statics.ItsIModel.GraphsLayoutService.LoadLayout("PacMan"));
            GameGraph = gameGraphBuilder.BuildGameGraph(GameVisuals);
            // Init must run after the builder has filled Nodes and Links, since it derives
            // segments and intersections from them.
            GameGraph.Init();
        }

        private void OnGraphLayoutChanged(object sender, GraphChangedEventArgs e)
        {
            if (e.GraphName.Equals("PacMan", StringComparison.OrdinalIgnoreCase))
                InitGameGraph();
        }

        private void Start()
        {
            // Clean up all previous game visuals
            Reset();

            // Init new game visuals
            CreatePickUps();
            CreateGhosts();
            CreatePacMan();

            GameState = GameState.Playing;
        }

        private void CreatePacMan()
        {
            PacMan = new CharacterPacMan(GameVisuals);
            PacMan.CharacterStateChanged += OnPacManStateChanged;
            PacMan.InvulnerabilityActivated += OnInvulnerabilityActivated;
            PacMan.Init(GameGraph);
        }

        private void CreateGhosts()
        {
            int amountGhosts = GameGraph.GetAdvisedNumberGhosts();
            for (int i = 0; i < amountGhosts; i++)
            {
                CharacterGhost g = new CharacterGhost(GameVisuals, i);
                g.CharacterStateChanged += OnGhostStateChanged;
                g.Init(GameGraph);
                Ghosts.Add(g);
            }
        }

        private void CreatePickUps()
        {
            PickUps = new PickUpCollection(GameVisuals);
            PickUps.Init(this);
        }

        public void Update(double frameIntervalInSeconds)
        {
            // No need to update if game not playing
            if (GameState == GameState.Playing)
            {
                PacMan?.Update(frameIntervalInSeconds, true);
                // Ghosts are updated with this flag, so they get false while PacMan is idle or
                // dead. A null PacMan gives true, because both null comparisons differ from the
                // enum values.
                bool pacManCanInteract = PacMan?.CharacterState != CharacterState.Spawning && PacMan?.CharacterState != CharacterState.Dead;

                foreach (CharacterGhost g in Ghosts)
                {
                    g.Update(frameIntervalInSeconds, pacManCanInteract);
                }

                CheckCollisions();
            }

            UpdateTranslateTransform();
        }

        private void UpdateTranslateTransform()
        {
            Point? pacManPosition = PacMan?.Position;

            // Test if PacMan is visible
            Size parentSize = Parent.RenderSize;
            Point parentCenterPoint = new Point(parentSize.Width * 0.5, parentSize.Height * 0.5);
            Rect gameBounds = GameVisuals.DescendantBounds;
            bool pacManVisible = pacManPosition != null && gameBounds.Contains(pacManPosition.Value);

            // Handle width overflow
            if (gameBounds.Width <= parentSize.Width || !pacManVisible)
            {
                // Center game horizontally
                TranslateTransform.X = parentCenterPoint.X - (gameBounds.X + gameBounds.Width * 0.5);
            }
            else
            {
                // Focus on pacman
                double halfWidth = parentCenterPoint.X;
                // Math.Max keeps the left edge from scrolling in and Math.Min keeps the right edge
                // from scrolling in; pacManPosition has a value here because pacManVisible was
                // checked.
                double xFocus = Math.Min(Math.Max(pacManPosition.Value.X, gameBounds.X + halfWidth), gameBounds.X + gameBounds.Width - halfWidth);
                TranslateTransform.X = parentCenterPoint.X - xFocus;
            }

            // Handle height overflow
            if (gameBounds.Height <= parentSize.Height || !pacManVisible)
            {
                // Center game vertically
                TranslateTransform.Y = parentCenterPoint.Y - (gameBounds.Y + gameBounds.Height * 0.5);
            }
            else
            {
                // Focus on pacman
                double halfHeight = parentCenterPoint.Y;
                // Same clamp as the horizontal case, applied to the vertical axis within the level
                // bounds.
                double yFocus = Math.Min(Math.Max(pacManPosition.Value.Y, gameBounds.Y + halfHeight), gameBounds.Y + gameBounds.Height - halfHeight);
                TranslateTransform.Y = parentCenterPoint.Y - yFocus;
            }
        }

        private void CheckCollisions()
        {
            if (PacMan == null || PacMan.CharacterState == CharacterState.Spawning || PacMan.CharacterState == CharacterState.Dead) return;

            // Detect ghost collisions
            IEnumerable<CharacterGhost> canInteractGhosts = Ghosts.Where(g => g.CharacterState != CharacterState.Spawning && g.CharacterState != CharacterState.Dead);
            foreach (CharacterGhost g in canInteractGhosts)
            {
                // A hit counts only when the ghost's center lies inside PacMan's bounds, not when
                // the bounds merely overlap.
                if (!PacMan.TransformedBounds.Contains(g.TransformedBounds.GetCenter()))
                    continue;

                // A vulnerable ghost is killed and otherwise PacMan is killed. Several ghosts can
                // be checked in the same frame.
                if (g.IsVulnerable)
                {
                    g.Kill();
                }
                else
                {
                    PacMan.Kill();
                }
            }

            // Detect pickups collisions
            PickUps.CheckCollisions();

            // Start new game
            if (PickUps.NumberScoreBulletsRemaining == 0)
                Start();
        }

        private void OnPacManStateChanged(object sender, CharacterStateChangedEventArgs e)
        {
            // PacMan just died
            if (e.CurrentCharacterState == CharacterState.Spawning && e.PreviousCharacterState == CharacterState.Dead)
            {
                NumberLivesRemaining--;
                // Start new game
                if (NumberLivesRemaining < 0)
                {
                    GameState = GameState.GameOver;
                    return;
                }
                // Respawn ghosts
                foreach (CharacterGhost g in Ghosts)
                {
                    g.Spawn();
                }
            }
        }

        private void OnInvulnerabilityActivated(object sender, InvulnerabilityActivatedEventArgs e)
        {
            // Each power-up restarts the kill chain. Ghost kills then score 200, 400, 800 and so
            // on, with the multiplier doubling in OnGhostStateChanged.
            Multiplier = 1;

            // Make ghosts vulnerable
            foreach (CharacterGhost g in Ghosts)
            {
                g.SetVulnerable(e.InvulnerabilityDuration);
            }
        }

        private void OnGhostStateChanged(object sender, CharacterStateChangedEventArgs e)
        {
            // Ghost just died
            if (e.PreviousCharacterState != CharacterState.Dead && e.CurrentCharacterState == CharacterState.Dead)
            {
                // Score points and increment multiplier
                Score += GhostBaseKillPoints * Multiplier;
                Multiplier *= 2;
            }
        }

        /// <summary>
        /// Draws the game and ui visuals
        /// </summary>
        public void Draw(double frameIntervalInSeconds, bool drawDebugVisuals)
        {
            // Draw game
            GameGraph.Draw(frameIntervalInSeconds, drawDebugVisuals);

            if (GameState == GameState.Playing)
            {
                PacMan?.Draw(frameIntervalInSeconds, drawDebugVisuals);

                foreach (CharacterGhost g in Ghosts)
                {
                    g.Draw(frameIntervalInSeconds, drawDebugVisuals);
                }

                PickUps.Draw(frameIntervalInSeconds, drawDebugVisuals);
            }

            // Draw UI
            using (DrawingContext dc = UiVisuals.RenderOpen())
            {
                switch (GameState)
                {
                    case GameState.Menu:
                        DrawMenuUi(dc);
                        break;
                    case GameState.Playing:
                        DrawGameUi(dc);
                        break;
                    case GameState.GameOver:
                        DrawGameOverUi(dc);
                        break;
                }
            }
        }

        /// <summary>
        /// Draws info for the menu state
        /// </summary>
        private void DrawMenuUi(DrawingContext dc)
        {
            Size parentSize = Parent.RenderSize;

            FormattedText newGameText = GetFormattedText("Press 'Enter' to start ...", 36, DefaultTextBrush);
            dc.DrawText(newGameText, new Point((parentSize.Width - newGameText.Width) * 0.5, parentSize.Height * 0.8));
        }

        /// <summary>
        /// Draws info for the play state
        /// </summary>
        private void DrawGameUi(DrawingContext dc)
        {
            Size parentSize = Parent.RenderSize;

            // #Lives remaining
            int numberLives = Math.Max(NumberLivesRemaining, 0);
            string livesRemainingString = numberLives == 1 ? $"1 Life Remaining" : $"{numberLives} Lives Remaining";
            FormattedText fmtText = GetFormattedText(livesRemainingString, 16, DefaultTextBrush);

            dc.DrawText(fmtText, new Point(10, parentSize.Height - fmtText.Height - 10));

            // Score
            string pointsString = $"{Score} Points";
            fmtText = GetFormattedText(pointsString, 16, DefaultTextBrush);

            dc.DrawText(fmtText, new Point(parentSize.Width - fmtText.Width - 10, parentSize.Height - fmtText.Height - 10));
        }

        /// <summary>
        /// Draws info for the game over state
        /// </summary>
        private void DrawGameOverUi(DrawingContext dc)
        {
            Size parentSize = Parent.RenderSize;

            // Game Over title
            FormattedText gameOverText = GetFormattedText("Game Over!", 48, GameOverTextBrush);
            dc.DrawText(gameOverText, new Point((parentSize.Width - gameOverText.Width) * 0.5, (parentSize.Height - gameOverText.Height) * 0.5));

            // Score
            gameOverText = GetFormattedText($"You scored {Score} Points!", 24, DefaultTextBrush);
            dc.DrawText(gameOverText, new Point((parentSize.Width - gameOverText.Width) * 0.5, (parentSize.Height - gameOverText.Height) * 0.6));

            // Play again text
            FormattedText newGameText = GetFormattedText("Press 'Enter' to play again ...", 36, DefaultTextBrush);
            dc.DrawText(newGameText, new Point((parentSize.Width - newGameText.Width) * 0.5, parentSize.Height * 0.8));
        }

        private FormattedText GetFormattedText(string text, double size, SolidColorBrush textBrush)
        {
            return new FormattedText(text, System.Threading.Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight, Typeface, size, textBrush);
        }

        /// <summary>
        /// Delegates input to nested game objects that need it
        /// </summary>
        public void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Trigger PacMan start
            PacMan?.OnKeyDown(sender, e);

            // Trigger game start
            if (GameState != GameState.Playing && e.Key == Key.Return)
            {
                Score = 0;
                NumberLivesRemaining = NumberExtraLives;
                Start();
            }
        }

    }

    internal enum GameState
    {
        Menu,
        Playing,
        GameOver
    }
}
