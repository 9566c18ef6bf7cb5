/*
 * Builds a paged store of items and handles selecting and buying them. CreateStore lays out the
 * regular, video and mission item lists as pages of up to sixteen items in a 4x4 grid, with one
 * indicator dot per page. Store, Menu, item-click and currency events drive the screen: a click
 * selects an item, moves to its page, refreshes the preview and shows the buy control for that
 * page's type. Releasing a drag snaps the content to a page through OnPointerUp and ContentMove.
 * Items are bought for 850 coins, by watching ads until their cost reaches zero, or through a
 * 500-coin random roll over the locked regular items.
 */
using System.Collections.Generic;
using DG.Tweening;
using Telretor.Application.Entities;
using Telretor.Application.Managers;
using Telretor.Entities;
using Telretor.Managers;
using Telretor.Platform;
using UnityEngine;
using UnityEngine.UI;
using Math = Telretor.Math;
using Text = Telretor.Entities.Text;

namespace Telretor.Application.Screens
{
    public class Store : Screen
    {
        /// <summary>
        /// Cloned once for each page that CreateSections adds.
        /// </summary>
        public Node sectionPrefab;

        /// <summary>
        /// The highlighted dot: ContentMove moves it onto the current page's dot, and
        /// CreateSections also clones it as the template for every page dot.
        /// </summary>
        public Node indicator;
        public Node indicatorParent;
        /// <summary>
        /// Scrolled container of all pages; ContentMove sets its x to the negated x of the target
        /// page, and CreateSections reads its starting x.
        /// </summary>
        public Node content;
        /// <summary>
        /// Preview item rebuilt from the selected item's itemRef; it is also clicked first at the
        /// start of a random roll.
        /// </summary>
        public StoreItem previev;
        public Node regularContainer;
        public Node missionContainer;
        public Image missionBar;
        public Text missionText;
        public Text videoCount;
        public Node randomButton;
        public Node costButton;
        public VideoButton videoButton;
        public VideoButton video;
        public Text headerText;
        public Node lightParent;

        /// <summary>
        /// indicators, sections and sectionsType are filled together in CreateSections, so index i
        /// in each describes page i.
        /// </summary>
        public List<Node> indicators = new List<Node>();
        public List<Node> sections = new List<Node>();
        private List<SectionsType> sectionsType = new List<SectionsType>();
        /// <summary>
        /// Locked items on regular pages, which are the candidates for the random roll; items
        /// bought by coins or by the roll are removed.
        /// </summary>
        private List<StoreItem> randomItems = new List<StoreItem>();

        /// <summary>
        /// Spacing of grid cells on both axes; the distance between pages is also derived from
        /// elementSizeX.
        /// </summary>
        private float elementSizeX = 170;
        private float elementSizeY = 170;

        /// <summary>
        /// Current page; OnPointerUp clamps it to 0..sections.Count-1.
        /// </summary>
        public int sectionIndex;

        /// <summary>
        /// Stops CreateStore from adding pages a second time when Reset is raised again.
        /// </summary>
        private bool isCreatedStore;
        private bool screenShowed = false;

        /// <summary>
        /// Shared static list that holds the preview while the balance is at least 500, the random
        /// roll price.
        /// </summary>
        public static List<StoreItem> readyItems = new List<StoreItem>();

        /// <summary>
        /// True while a random roll is running, so OnRandomClick ignores further clicks; cleared
        /// again when the screen starts showing.
        /// </summary>
        public bool randomBlock;

        /// <summary>
        /// State to return to from OnReturnClick, captured when showing starts.
        /// </summary>
        private StatesManager.State state;

        /// <summary>
        /// Kept as a field so the page loop in CreateSections resumes at the item where the
        /// previous 4x4 grid stopped.
        /// </summary>
        private int itemIndex;

        private float elementX;
        private float elementY;

        /// <summary>
        /// Page kind, which chooses the header text and the buy control. CreateStore adds no RARE
        /// pages; only ContentMove handles that value.
        /// </summary>
        enum SectionsType
        {
            NONE,
            REGULAR,
            VIDEO,
            MISSION,
            RARE
        }

        /// <summary>
        /// Negated starting x of content; used as the x of the first page and as extra width of
        /// content.
        /// </summary>
        private float screenHalfSize;

        /// <summary>
        /// Item whose details are shown; set on each click and cleared when hiding starts.
        /// </summary>
        private StoreItem selected;
        /// <summary>
        /// Item last reported through StoreItemSelected; OnStartShowing clicks it again when it
        /// differs from selected.
        /// </summary>
        private StoreItem current;

        /// <summary>
        /// Snap tween from ContentMove, kept so a new pointer press can stop it.
        /// </summary>
        private DG.Tweening.Tween moveTween;

        public Scroll scroll;

        public override void Subscribe()
        {
            Events.Store += OnStore;
            Events.Menu += OnMenu;
            Events.StoreItemSelected += OnStoreItemSelected;
            Events.StoreItemClick += OnStoreItemClick;
            Events.Reset += OnReset;
            Events.CurrencyChanged += OnCurrencyChanged;
            // Releasing a drag snaps to a page, and a press stops a running snap so it does not
            // fight the finger.
            scroll.OnDragEnded += OnPointerUp;
            scroll.OnDownPointer += OnPointerDown;
        }

        public override void Unsubscribe()
        {
        }

        private void OnReset()
        {
            CreateStore();
        }

        /// <summary>
        /// Keeps the preview in readyItems only while the balance covers the 500-coin roll; the
        /// Contains check prevents duplicates, and Remove does nothing if the preview is absent.
        /// </summary>
        void OnCurrencyChanged(int prev)
        {
            if (CounterManager.values.currency >= 500)
            {
                if (!readyItems.Contains(previev))
                {
                    readyItems.Add(previev);
                }
            }
            else
            {
                readyItems.Remove(previev);
            }
        }

        private new void OnStore(int parameter)
        {
            Show();
        }

        private void OnMenu(int parameter)
        {
            Hide();
        }

        /// <summary>
        /// Clears both buy buttons, scrolls to the item's page if needed, shows the control for
        /// that page type, then rebuilds the preview.
        /// </summary>
        private void OnStoreItemClick(StoreItem item, bool sound)
        {
            costButton.Destroy();
            videoButton.Destroy();
            if (item.sectionIndex != sectionIndex)
            {
                sectionIndex = item.sectionIndex;
                ContentMove(sectionIndex);
            }

            // A second click on the already selected, available item confirms it and returns to
            // the saved state; the rest of the method still runs afterwards.
            if (item.itemRef.state == ItemManager.ItemState.AVAILABLE && isActiveAndEnabled && selected == item)
            {
                Events.OnStoreCurrentSelected();
                OnReturnClick();
            }

            selected = item;
            // For video items, cost is the number of ads still to watch.
            videoCount.SetData(selected.itemRef.cost);
            // The mission container is kept only on video pages, where ContentMove fills it with
            // the video hint.
            if (sectionsType[sectionIndex] != SectionsType.VIDEO)
            {
                missionContainer.Destroy();
            }

            // Only locked items get a buy control; available items only refresh the preview.
            if (item.itemRef.state == ItemManager.ItemState.LOCKED)
            {
                if (sectionsType[sectionIndex] == SectionsType.VIDEO)
                {
                    videoButton.Create();
                    videoButton.SetScale(0);
                    // The button pops in to full size over 0.2 s with OutBack, then loops a 1.5 s
                    // wait followed by three quick 1.1 pulses to draw attention.
                    videoButton.Sequence(videoButton.Scale(0.2f, 1).SetEase(DG.Tweening.Ease.OutBack), videoButton.Finish(
                        () =>
                        {
                            videoButton.Sequence(videoButton.Delay(1.5f), videoButton.Scale(0.05f, 1.1f), videoButton.Scale(0.05f, 1f), videoButton.Delay(0.05f), videoButton.Scale(0.05f, 1.1f),
                                videoButton.Scale(0.05f, 1f), videoButton.Delay(0.05f), videoButton.Scale(0.05f, 1.1f), videoButton.Scale(0.05f, 1f), videoButton.Loops());
                        }));
                }
                else if (sectionsType[sectionIndex] == SectionsType.REGULAR)
                {
                    costButton.Create();
                    costButton.SetScale(0);
                    costButton.Sequence(costButton.Scale(0.2f, 1).SetEase(DG.Tweening.Ease.OutBack), costButton.Finish(
                        () => { costButton.Sequence(costButton.Delay(1.5f), costButton.Scale(0.05f, 1.1f), costButton.Scale(0.05f, 1f), costButton.Delay(0.05f), costButton.Scale(0.05f, 1.1f), costButton.Scale(0.05f, 1f), costButton.Delay(0.05f), costButton.Scale(0.05f, 1.1f), costButton.Scale(0.05f, 1f), costButton.Loops()); }));
                }
                else if (sectionsType[sectionIndex] == SectionsType.MISSION)
                {
                    // Shows the mission goal text and a progress bar; a mission type not among
                    // these cases leaves the text and bar as they were.
                    missionContainer.Create();
                    missionContainer.SetScale(0.7f);
                    missionContainer.Sequence(missionContainer.Scale(0.07f, 1f));
                    switch (selected.itemRef.mission.type)
                    {
                        case MissionManager.MISSION_TYPE.FIRSTPOS:
                            missionText.SetData("1ST POSITION " + selected.itemRef.mission.value + " TIMES");
                            // Progress is current count divided by goal, so 3 of 10 gives 0.3;
                            // Unity clamps fillAmount to 0..1, so progress past the goal shows a
                            // full bar.
                            missionBar.fillAmount = (float) MissionManager.missions[MissionManager.MISSION_TYPE.FIRSTPOS].currentValue / (float) selected.itemRef.mission.value;
                            break;
                        case MissionManager.MISSION_TYPE.FIRSTPOS_BATH:
                            missionText.SetData("1ST POSITION IN BATHROOM " + selected.itemRef.mission.value + " TIMES");
                            missionBar.fillAmount = (float) MissionManager.missions[MissionManager.MISSION_TYPE.FIRSTPOS_BATH].currentValue / (float) selected.itemRef.mission.value;
                            break;
                        case MissionManager.MISSION_TYPE.FIRSTPOS_CAVE:
                            missionText.SetData("1ST POSITION IN CAVE " + selected.itemRef.mission.value + " TIMES");
                            missionBar.fillAmount = (float) MissionManager.missions[MissionManager.MISSION_TYPE.FIRSTPOS_CAVE].currentValue / (float) selected.itemRef.mission.value;
                            break;
                        case MissionManager.MISSION_TYPE.FIRSTPOS_SHOP:
                            missionText.SetData("1ST POSITION IN SHOP " + selected.itemRef.mission.value + " TIMES");
                            missionBar.fillAmount = (float) MissionManager.missions[MissionManager.MISSION_TYPE.FIRSTPOS_SHOP].currentValue / (float) selected.itemRef.mission.value;
                            break;
                        case MissionManager.MISSION_TYPE.FIRSTPOS_CHILD:
                            missionText.SetData("1ST POSITION IN CHILDROOM " + selected.itemRef.mission.value + " TIMES");
                            missionBar.fillAmount = (float) MissionManager.missions[MissionManager.MISSION_TYPE.FIRSTPOS_CHILD].currentValue / (float) selected.itemRef.mission.value;
                            break;
                        case MissionManager.MISSION_TYPE.FIRSTPOS_GARAGE:
                            missionText.SetData("1ST POSITION IN GARAGE " + selected.itemRef.mission.value + " TIMES");
                            missionBar.fillAmount = (float) MissionManager.missions[MissionManager.MISSION_TYPE.FIRSTPOS_GARAGE].currentValue / (float) selected.itemRef.mission.value;
                            break;
                        case MissionManager.MISSION_TYPE.FIRSTPOS_KITCHEN:
                            missionText.SetData("1ST POSITION IN KITCHEN " + selected.itemRef.mission.value + " TIMES");
                            missionBar.fillAmount = (float) MissionManager.missions[MissionManager.MISSION_TYPE.FIRSTPOS_KITCHEN].currentValue / (float) selected.itemRef.mission.value;
                            break;
                        case MissionManager.MISSION_TYPE.FIRSTPOS_GARDEN:
                            missionText.SetData("1ST POSITION IN GARDEN " + selected.itemRef.mission.value + " TIMES");
                            missionBar.fillAmount = (float) MissionManager.missions[MissionManager.MISSION_TYPE.FIRSTPOS_GARDEN].currentValue / (float) selected.itemRef.mission.value;
                            break;
                        case MissionManager.MISSION_TYPE.PLAY_GAME:
                            missionText.SetData("PLAY " + selected.itemRef.mission.value + " GAMES");
                            missionBar.fillAmount = (float) MissionManager.missions[MissionManager.MISSION_TYPE.PLAY_GAME].currentValue / (float) selected.itemRef.mission.value;
                            break;
                        case MissionManager.MISSION_TYPE.LEVEL:
                            missionText.SetData("WIN " + selected.itemRef.mission.value + " RACES");
                            missionBar.fillAmount = (float) MissionManager.missions[MissionManager.MISSION_TYPE.LEVEL].currentValue / (float) selected.itemRef.mission.value;

                            break;
                        case MissionManager.MISSION_TYPE.DAY:
                            missionText.SetData("PLAY " + selected.itemRef.mission.value + " DAYS");
                            missionBar.fillAmount = (float) MissionManager.missions[MissionManager.MISSION_TYPE.DAY].currentValue / (float) selected.itemRef.mission.value;

                            break;
                        case MissionManager.MISSION_TYPE.UNLOCK_SKIN:
                            missionText.SetData("UNLOCK " + selected.itemRef.mission.value + " SKINS");
                            missionBar.fillAmount = (float) MissionManager.missions[MissionManager.MISSION_TYPE.UNLOCK_SKIN].currentValue / (float) selected.itemRef.mission.value;
                            break;
                    }
                }
            }

            // The preview is created with page index 0, the same argument CreateSections passes as
            // the page index.
            previev.Create(this, item.itemRef, 0);
            // Grows the preview by 20 and shrinks it back with OutBack, and pulses the lights to
            // 1.2, as feedback for the new selection.
            previev.Sequence(previev.ScaleBy(0.02f, 20), previev.ScaleBy(0.15f, -20).SetEase(DG.Tweening.Ease.OutBack));
            lightParent.Sequence(lightParent.Scale(0.05f, 1.2f), lightParent.Scale(0.1f, 1).SetEase(DG.Tweening.Ease.OutBack));
        }

        private void OnStoreItemSelected(StoreItem item)
        {
            // Raised from CreateSections for the item whose index matches
            // ItemManager.currentItemIndex.
            current = item;
        }

        void OnPointerDown()
        {
            if (moveTween != null)
            {
                moveTween.Kill();
            }
        }

        /// <summary>
        /// Content x is the negated scroll distance, so its absolute value is compared with the
        /// current page's x. Only a move more than 60 units past the page changes it, by one page.
        /// For example, with a page at 1000 and content at -1080, 1080 exceeds 1060, so the next
        /// page is chosen. ContentMove then snaps.
        /// </summary>
        public void OnPointerUp()
        {
            if (Mathf.Abs(content.GetPositionX()) > sections[sectionIndex].GetPositionX() + 60)
            {
                sectionIndex = Mathf.Clamp(sectionIndex + 1, 0, sections.Count - 1);
            }
            else if (Mathf.Abs(content.GetPositionX()) < sections[sectionIndex].GetPositionX() - 60)
            {
                sectionIndex = Mathf.Clamp(sectionIndex - 1, 0, sections.Count - 1);
            }

            ContentMove(sectionIndex);
        }

        protected override void OnStartShowing()
        {
            base.OnStartShowing();
            randomBlock = false;
            // Coming back from GIFT keeps the state saved before the gift, so Return does not go
            // back to the gift.
            if (StatesManager.previousState != StatesManager.State.GIFT)
            {
                state = StatesManager.previousState;
            }

            // selected is cleared on hiding, so after each hide this clicks current silently and
            // selects it again.
            if (current != selected)
            {
                Events.OnStoreItemClick(current, false);
                current.SelectItem();
            }

            previev.Create(this, selected.itemRef, 0);
            // The preview turns continuously; incremental loops add each turn to the last instead
            // of restarting.
            previev.Sequence(previev.RotateBy(1f, 0f, 120, 0).SetEase(DG.Tweening.Ease.Linear), previev.Loops(-1, DG.Tweening.LoopType.Incremental));

            // The zero-delay tween defers the jump until the tween system next updates. The
            // content is then placed exactly on current's page, so OnPointerUp keeps the index and
            // only refreshes the header and indicator through ContentMove.
            Sequence(Delay(0f, () =>
            {
                sectionIndex = current.sectionIndex;
                content.SetPositionX(-sections[current.sectionIndex].GetPositionX());
                OnPointerUp();
            }));


            // Removes the random button if no locked regular items remain.
            CheckRandom();
            // Clears old rays, then spawns rays at random gaps of 15 to 40 degrees until the angle
            // reaches 320, so the ray count varies with each show. Each ray spins on its own.
            PoolsManager.GetPool<UiLight>().Clear();
            float angle = 0;
            while (angle < 320f)
            {
                UiLight l = PoolsManager.CreateElement<UiLight>();
                l.SetParent(lightParent, false);
                l.SetRotationZ(angle);
                angle += Math.Random(15, 40);
                l.Sequence(l.RotateBy(1f, 0,0f, 80).SetEase(DG.Tweening.Ease.Linear), l.Loops(-1, DG.Tweening.LoopType.Incremental));
            }
        }

        protected override void OnFinishShowing()
        {
            base.OnFinishShowing();
            // Until showing finishes, ContentMove does not raise the section-switched event, so
            // the snap during showing stays silent.
            screenShowed = true;
        }

        protected override void OnStartHiding()
        {
            base.OnStartHiding();
            screenShowed = false;
            // Forces the next show to select current again.
            selected = null;
        }

        protected override void OnFinishHiding()
        {
            base.OnFinishHiding();
        }

        public void OnReturnClick()
        {
            StatesManager.ChangeState(state);
            Hide();
        }

        /// <summary>
        /// Each successful ad saves progress and lowers the remaining cost by one, so an item
        /// costing 3 needs three ads. At zero the item is saved as available and bought. The
        /// decrement changes the itemRef object itself.
        /// </summary>
        public void OnVideoBuyClick()
        {
            Ad.Show(Ad.Type.VIDEO, result =>
            {
                if (result == Ad.Result.SUCCEED)
                {
                    ItemManager.Save(selected.itemRef, ItemManager.ItemState.LOCKED, true);
                    selected.itemRef.cost--;
                    videoCount.SetData(selected.itemRef.cost);
                    if (selected.itemRef.cost == 0)
                    {
                        ItemManager.Save(selected.itemRef, ItemManager.ItemState.AVAILABLE, false);
                        selected.Buy();
                        Events.OnStoreItemBuy();
                        videoButton.Destroy();
                        previev.Create(this, selected.itemRef, 0);
                    }
                }
                else if (result == Ad.Result.FAILED)
                {
                    Events.OnCurrencyLacked();
                    // A failed ad is reported through the same currency-lacked event and shown
                    // with a shake of the button.
                    videoButton.Sequence(videoButton.Delay(0.3f), videoButton.MoveBy(0.1f, 20), videoButton.MoveBy(0.07f, -30), videoButton.MoveBy(0.05f, 10));
                }
            });
        }
        
        public void OnVideoRewardClick()
        {
            Ad.Show(Ad.Type.VIDEO, result =>
            {
                if (result == Ad.Result.SUCCEED)
                {
                    // Opens the GIFT state with 50 and hides; on the next show, OnStartShowing
                    // keeps the state saved before the gift.
                    StatesManager.ChangeState(StatesManager.State.GIFT, 50);
                    Hide();
                }
                else if (result == Ad.Result.FAILED)
                {
                    Events.OnCurrencyLacked();
                    video.Sequence(video.Delay(0.3f), video.MoveBy(0.1f, 20), video.MoveBy(0.07f, -30), video.MoveBy(0.05f, 10));
                }
            });
        }

        /// <summary>
        /// Buying for 850 coins also removes the item from randomItems, so the roll cannot pick an
        /// owned item. Without enough coins, the button shakes by +30, -40, +20, -10, ending where
        /// it started.
        /// </summary>
        public void OnBuyClick()
        {
            if (CounterManager.values.currency >= 850)
            {
                CounterManager.RemoveCurrency(850);
                CounterManager.Save();
                ItemManager.Save(selected.itemRef, ItemManager.ItemState.AVAILABLE, false);
                Events.OnStoreItemBuy();
                selected.Buy();
                costButton.Destroy();
                randomItems.Remove(selected);
                this.previev.Create(this, selected.itemRef, 0);
            }
            else
            {
                Events.OnCurrencyLacked();
                costButton.Sequence(costButton.MoveBy(0.05f, 30), costButton.MoveBy(0.07f, -40), costButton.MoveBy(0.03f, 20), costButton.MoveBy(0.02f, -10));
            }
        }

        /// <summary>
        /// The roll schedules 20 steps with a delay of 0.01·i² seconds, for example 0.01 s at i=1,
        /// 1 s at i=10 and 3.61 s at i=19, so the highlights slow down. The first 19 steps only
        /// highlight, and the last one buys.
        /// </summary>
        public void OnRandomClick()
        {
            if (!randomBlock)
            {
                if (CounterManager.values.currency >= 500)
                {
                    randomBlock = true;
                    Events.OnStoreRandomBuy();
                    // Taken with the check, so nothing bought during the roll can spend it again.
                    CounterManager.RemoveCurrency(500);
                    CounterManager.Save();
                    int randomIndex = 0;
                    // Clicking the preview first clears the cost and video buttons and makes it
                    // the selection before the roll starts.
                    Events.OnStoreItemClick(previev, true);
                    for (int i = 0; i < 20; i++)
                    {
                        if (i == 19)
                        {
                            Sequence(Delay(i * 0.05f * (i / 5f), () =>
                            {
                                // The winner is drawn fresh here, not taken from the last
                                // highlight.
                                randomIndex = Math.Random(0, randomItems.Count - 1);
                                Events.OnStoreItemClick(randomItems[randomIndex], true);
                                randomItems[randomIndex].SelectItem();
                                randomItems[randomIndex].Buy();
                                ItemManager.Save(randomItems[randomIndex].itemRef, ItemManager.ItemState.AVAILABLE, false);
                                Events.OnStoreItemBuy();
                                // OnStoreItemClick above set selected to the chosen pen, so this
                                // removes that pen from the pool.
                                randomItems.Remove(selected);
                                costButton.Destroy();
                                // Once the last locked regular item is won, the random button goes
                                // away.
                                CheckRandom();
                                CounterManager.Save();
                                this.previev.Create(this, selected.itemRef, 0);
                                // Only now can another roll start.
                                randomBlock = false;
                            }));
                        }
                        else
                        {
                            Sequence(Delay(i * 0.05f * (i / 5f), () =>
                            {
                                // Highlight only; nothing is bought at this step.
                                randomIndex = Math.Random(0, randomItems.Count - 1);
                                randomItems[randomIndex].RandomSelect();
                                Events.OnStoreRandomSwitch();
                            }));
                        }
                    }
                }
                else
                {
                    Events.OnCurrencyLacked();
                    randomButton.Sequence(randomButton.MoveBy(0.05f, 30), randomButton.MoveBy(0.07f, -40), randomButton.MoveBy(0.03f, 20), randomButton.MoveBy(0.02f, -10));
                }
            }
        }

        /// <summary>
        /// With no candidates left, the random button is removed and the video button is centred at
        /// x 0.
        /// </summary>
        private void CheckRandom()
        {
            if (randomItems.Count <= 0)
            {
                video.SetPositionX(0);
                randomButton.Destroy();
            }
        }

        /// <summary>
        /// Snaps content over 0.3 s so page index is in view, swaps the indicator dot with a
        /// shrink-and-grow, and resets the header and containers. The switch reads sectionIndex,
        /// which every caller in this class passes as index.
        /// </summary>
        public void ContentMove(int index)
        {
            if (screenShowed)
            {
                Events.OnStoreSectionSwitched();
            }

            moveTween = content.Sequence(content.Move(0.3f, -sections[index].GetPositionX()).SetEase(DG.Tweening.Ease.OutBack));
            indicator.Sequence(indicator.Scale(0.07f, 0), indicator.Finish(() => { indicator.SetPosition(indicators[index].GetPosition()); }), indicator.Scale(0.07f, 1));
            // Zeroes the ScrollRect's inertia so it does not keep scrolling against the snap.
            scroll.GetComponent<ScrollRect>().velocity = new Vector2(0, 0);
            // Both containers are removed and only the one for the page type is recreated.
            missionContainer.Destroy();
            regularContainer.Destroy();
            switch (sectionsType[sectionIndex])
            {
                case SectionsType.MISSION:
                    headerText.SetData("CHALLENGE PENS");
                    break;
                case SectionsType.REGULAR:
                    regularContainer.Create();
                    regularContainer.SetScale(0.7f);
                    regularContainer.Sequence(regularContainer.Scale(0.07f, 1f));
                    headerText.SetData("GET FOR COINS");
                    break;
                case SectionsType.VIDEO:
                    headerText.SetData("WATCH VIDEOS");
                    missionContainer.Create();
                    missionContainer.SetScale(0.7f);
                    missionContainer.Sequence(missionContainer.Scale(0.07f, 1f));
                    missionText.SetData("WATCH VIDEOS TO UNLOCK PENS");
                    missionBar.fillAmount = 0;
                    break;
                case SectionsType.RARE:
                    headerText.SetData("RACE PENS");
                    break;
            }

            headerText.Sequence(headerText.Scale(0.05f, 1.2f), headerText.Scale(0.05f, 1f));
        }

        /// <summary>
        /// Pages are added as regular, then video, then mission, which fixes their order.
        /// </summary>
        public void CreateStore()
        {
            if (!isCreatedStore)
            {
                CreateSections(ItemManager.structure.markers.regular, SectionsType.REGULAR);
                CreateSections(ItemManager.structure.markers.video, SectionsType.VIDEO);
                CreateSections(ItemManager.structure.markers.mission, SectionsType.MISSION);
                // Dots are 50 apart, so shifting the parent by -count·25+25 centres them; with 3
                // dots at 0, 50 and 100 the parent sits at -50.
                indicatorParent.SetPositionX(-indicators.Count * 25 + 25);
                // The width reaches the last page's x plus the half size, so the last page can be
                // scrolled into place.
                content.GetComponent<RectTransform>().sizeDelta = new Vector2(sections[sections.Count - 1].GetPositionX() + screenHalfSize, 0);
                indicator.SetColor(new Color32(255, 25, 255, 255));
                // Moved to the last sibling so the highlighted dot draws over the page dots.
                indicator.transform.SetSiblingIndex(indicator.transform.parent.childCount - 1);
                foreach (Node node in indicators)
                {
                    node.SetColor(new Color32(35, 35, 35, 160));
                }

                isCreatedStore = true;
            }
        }

        /// <summary>
        /// Fills pages of up to 16 items, four rows of four, and returns as soon as the list runs
        /// out, even mid-row; an empty list adds no page, and 20 items give one full page and one
        /// page of 4. sections.Count spans all lists, so later pages follow earlier ones.
        /// </summary>
        private void CreateSections(List<ItemManager.DBItem> list, SectionsType sectionType)
        {
            screenHalfSize = -content.GetPositionX();
            for (itemIndex = 0; itemIndex < list.Count;)
            {
                Node section = Instantiate(sectionPrefab);
                section.SetParent(content, false);
                // Page n sits at H + ((H - 2w)/2 + 4w)·n. With H 540 and w 170, pages are 780
                // apart: 540, 1320, and so on.
                section.SetPosition(screenHalfSize + (screenHalfSize - elementSizeX * 2) / 2 * sections.Count + elementSizeX * 4 * sections.Count, 0);
                sections.Add(section);
                sectionsType.Add(sectionType);
                Node indic = Instantiate(indicator);
                indic.SetParent(indicatorParent, false);
                indic.SetPosition(indicators.Count * 50, 0);
                indicators.Add(indic);
                indic.Create();
                // Rows run from 1.5 cells above the centre downward and columns from 1.5 cells
                // left, so with 170 the cells sit at -255, -85, 85 and 255.
                elementY = elementSizeY * 1.5f;
                for (int i = 0; i < 4; i++)
                {
                    elementX = -elementSizeX * 1.5f;
                    for (int j = 0; j < 4; j++)
                    {
                        StoreItem item = PoolsManager.CreateElement<StoreItem>();
                        item.onPointerDown += OnPointerDown;
                        item.SetParent(section, false);
                        item.SetPosition(elementX, elementY);
                        // Passes the index of the page just added.
                        item.Create(this, list[itemIndex], sections.Count - 1);
                        // The item matching ItemManager.currentItemIndex becomes current and is
                        // highlighted.
                        if (item.itemRef.index == ItemManager.currentItemIndex)
                        {
                            Events.OnStoreItemSelected(item);
                            item.SelectItem();
                        }

                        // Locked items on regular pages become random-roll candidates.
                        if (sectionType == SectionsType.REGULAR && item.itemRef.state == ItemManager.ItemState.LOCKED)
                        {
                            randomItems.Add(item);
                        }

                        elementX += elementSizeX;
                        itemIndex++;
                        if (itemIndex == list.Count)
                        {
                            // Leaves the whole method, not just the row, when the list is used up.
                            return;
                        }
                    }

                    elementY -= elementSizeY;
                }
            }
        }
    }
}
