/*
 * Plays a full-screen comic while the game is paused. Static Play picks a comic by index and sets
 * shared flags. Update lays out every picture on the first frame after Play, then animates them;
 * OnGUI draws the backdrop, frames, pictures and a close button. The pictures run in list order:
 * each fades in at full-screen size, waits, then shrinks into its panel, and its frame fades in
 * before the next picture starts. The comic closes by the button or lifeTime seconds after the
 * last panel settles, and both ways unpause the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class Comics : MonoBehaviour {

    [System.Serializable]
    public class DataPicture
    {
        /// <summary>
        ///  текстура картинки
        /// </summary>
        public Texture texture;
        /// <summary>
        /// Seconds the picture holds at full size after fading in; it is reset to 2 at layout, and
        /// a mouse click ends the wait early.
        /// </summary>
        public float timerImage;
        /// <summary>
        ///  цвет картинки
        /// </summary>
        public Color color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        /// <summary>
        /// позиция в вектор4
        /// </summary>
        public Vector4 rect;
        /// <summary>
        /// rectCurrent is animated from rectMax, a screen-filling size, down to rectMin, the
        /// picture's panel in the comic area.
        /// </summary>
        public Rect rectCurrent;
        public Rect rectMax;
        public Rect rectMin;
        /// <summary>
        /// ориентация картинки
        /// </summary>
        public bool orientation;
        /// <summary>
        /// The Delta fields hold the total change from rectMax to rectMin; each step applies them
        /// scaled by the fixed time step.
        /// </summary>
        public float DeltaHeight;
        public float DeltaWidth;
        public float DeltaX;
        public float DeltaY;
        /// <summary>
        /// rectFrameVector is the frame's rectangle relative to the comic area; layout turns it
        /// into rectFrame in screen pixels.
        /// </summary>
        public Vector4 rectFrameVector;
        public Rect rectFrame;
        /// <summary>
        /// flag is set once the picture has settled into its panel; only then is its frame faded in
        /// and drawn.
        /// </summary>
        public bool flag;
        /// <summary>
        /// цвет рамки картинки
        /// </summary>
        public Color FrameColor;
    }

    [System.Serializable]
    public class DataComics
    {
        public List<DataPicture> picture;
    }


    /// <summary>
    /// список только на этот список надоспавить ссылок 
    /// </summary>
    public List<DataComics> ListComics;

    public Texture backgroundTex;

    public Color backgroundColor = Color.black;
    public Color frameColor = Color.black;
    public GUIStyle buttonStyle;
    /// <summary>
    /// размер кнопки
    /// </summary>
    public Vector4 rectButton;
    /// <summary>
    /// флаг закрытия комикса по нажатию на кропку false - закрыть комикс
    /// </summary>
    private static bool flagPlay = false;
    /// <summary>
    /// таймер воспроизведения комикса (тест)
    /// </summary>
    public float lifeTime = 5f;
    /// <summary>
    /// timeClose counts the seconds after the last picture and its frame settle; Play resets it.
    /// </summary>
    private static float timeClose = 0.0f;

    /// <summary>
    /// inst asks Update to recompute all rectangles on its next run, so layout follows the screen
    /// size at play time.
    /// </summary>
    private static bool inst = false;

    /// <summary>
    /// Focus gates the animation; focusCurent keeps the last seen WinAPI.isFocus value so that a
    /// change is caught once.
    /// </summary>
    private bool Focus = true;
    private bool focusCurent = true;

    public static bool isPlay
    {
        get
        {
            return flagPlay;
        }
    }

    /// <summary>
    /// The index of the playing comic in ListComics; Play does not range-check it, so a bad
    /// index throws when Update or OnGUI reads the list.
    /// </summary>
    private static int comicIndex = 0;
    /// <summary>
    /// таймер на воспроизведение какой-то картинки
    /// </summary>
    private float timerImage = 0.0f;
    /// <summary>
    /// функция для запуска комикса
    /// </summary>
    public static void Play(int index)
      {
         // A call made while a comic is playing is ignored, so the current comic is not restarted
         // or replaced.
         if (!flagPlay)
         {
            inst = true;
            GamePause.Pause(false);
            comicIndex = index;
            flagPlay = true;
            timeClose = 0.0f;
         }
    }
    /// <summary>
    /// воспроизведения комикса
    /// </summary>
    private void OnGUI()
    {
        GUI.depth = 1;
        if (flagPlay)
        {
            GUI.color = backgroundColor;
            Rect rect = new Rect(0, 0, Screen.width, Screen.height);
            // картинка подложки
            GUI.DrawTexture(rect, backgroundTex);
            // растягивание комикса
            rect = new Rect(0, Screen.height / 2 - Screen.width * 0.625f / 2, Screen.width, Screen.width * 0.625f);
            GUI.color = frameColor;
            // отрисовка рамки
            foreach (DataPicture dataPic in ListComics[comicIndex].picture)
            {
                // рисует рамку, если картинка на экране
                if (dataPic.flag)
                {
                    {
                        // Frames are drawn before the pictures, so each picture sits on top of its
                        // frame rectangle.
                        GUI.color = dataPic.FrameColor;
                        GUI.DrawTexture(dataPic.rectFrame, backgroundTex);
                    }
                }
                GUI.color = dataPic.FrameColor;
            }
            bool flag = true;
            // отрисовка картинки
            foreach (DataPicture dataPic in ListComics[comicIndex].picture)
            {
                // Tinting with the picture's own color makes its alpha show the fade-in.
                GUI.color = dataPic.color;
                flag = false;
                // проверка на то, что картинка уменьшилась до необходимого размера и можно запускать слудющую
                if (dataPic.color.a >= 1 && dataPic.timerImage <= 0 && dataPic.rectCurrent.width <= dataPic.rectMin.width && dataPic.rectCurrent.height <= dataPic.rectMin.height)
                {
                    // The same settled test as in Update, repeated here so flag and the frame
                    // drawing stay consistent within this GUI pass.
                    dataPic.rectCurrent = dataPic.rectMin;
                    flag = true;
                }
                dataPic.flag = flag;
                // As in Update, the next picture counts as settled only if this frame's fade has
                // also finished.
                flag = flag && dataPic.FrameColor.a >= 1;
                // рисует картинку
                GUI.DrawTexture(dataPic.rectCurrent, dataPic.texture);
            }

            GUI.color = Color.white;

            Rect rectCl = UI.CalculateRect(rectButton);
            //рисует кнопку
            if (UI.LocalizationButton(rectButton, "ids_close", buttonStyle))
            {
                // закрывает комикс по кнопке
                flagPlay = false;
                // Closing by the button skips the lifeTime wait and unpauses the game right away.
                GamePause.Unpause();
            }
        }
    }
    /// <summary>
    /// сворачивание игры
    /// </summary>
    /// <param name="boolFocus"></param>
    private void ApplicationFocus(bool boolFocus)
    {
        Focus = boolFocus;
    }

    private void Update()
    {

        // оброботка фокуса окна
        if (WinAPI.isFocus != this.focusCurent)
        {
            // Focus changes are noticed by polling WinAPI.isFocus each frame; while unfocused the
            // animation below stops but drawing goes on.
            this.focusCurent = WinAPI.isFocus;
            this.ApplicationFocus(this.focusCurent);
        }

        
        if (flagPlay)
        {
            // вызывается перед первым циклом, считает размеры картинки под разрешение экрана
            // для центрального прямоугольника
            #region instPictures
            if (inst)
            {
                // The comic area spans the full screen width at a 0.625 aspect and is centred
                // vertically; at 1280x720 it is 1280x800 with y = -40.
                Rect rect = new Rect(0, Screen.height / 2 - Screen.width * 0.625f / 2, Screen.width, Screen.width * 0.625f);
                foreach (DataPicture Data in ListComics[comicIndex].picture)
                {
                    // Each play restarts every picture invisible, with an invisible frame and a
                    // 2-second hold.
                    Data.FrameColor = new Color(frameColor.r, frameColor.g, frameColor.b, 0.0f);
                    Data.flag = false;
                    Data.timerImage = 2.0f;
                    Data.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                    
                    // Panel rectangles are computed inside the comic area and then shifted down by
                    // the area's top.
                    Data.rectMin = UI.CalculateRect(Data.rect, rect);
                    Data.rectMin.y += rect.y;
                    Data.rectFrame = UI.CalculateRect(Data.rectFrameVector, rect);
                    Data.rectFrame.y += rect.y;
                    Data.DeltaHeight = Screen.height - Data.rectMin.height;
                    Data.DeltaWidth = Screen.width - Data.rectMin.width;
                    // подгонка размеров прямоугольников под конечный прямоугольник.
                    #region correction
                    if (Data.DeltaWidth > Data.DeltaWidth)
                    {
                        Data.rectMax = new Rect(0, 0, (Screen.height / Data.rectMin.height * Data.rectMin.width), Screen.height);
                        Data.rectMax.x = Screen.width / 2 - Data.rectMax.width / 2;
                        if (Data.rectMax.width > Screen.width + 1)
                        {
                            Data.rectMax = new Rect(0, 0, Screen.width, (Screen.width / Data.rectMin.width * Data.rectMin.height));
                            Data.rectMax.y = Screen.height / 2 - Data.rectMax.height / 2;
                        }
                    }
                    else
                    {
                        // The full-size rectangle keeps the panel's aspect ratio at full screen
                        // width, centred vertically; if it comes out taller than the screen, it is
                        // fitted to the height and centred horizontally. A 400x300 panel on
                        // 1280x720 first gives 1280x960, too tall, and so becomes 960x720 at x =
                        // 160.
                        Data.rectMax = new Rect(0, 0, Screen.width, (Screen.width / Data.rectMin.width * Data.rectMin.height));
                        Data.rectMax.y = Screen.height / 2 - Data.rectMax.height / 2;
                        if (Data.rectMax.height > Screen.height + 1)
                        {
                            Data.rectMax = new Rect(0, 0, (Screen.height / Data.rectMin.height * Data.rectMin.width), Screen.height);
                            Data.rectMax.x = Screen.width / 2 - Data.rectMax.width / 2;
                        }
                    }
                    #endregion
                    // Pictures start at the full-size rectangle and shrink from there.
                    Data.rectCurrent = Data.rectMax;
                    // The deltas are recomputed from rectMax, overwriting the earlier values, so
                    // that one second of steps covers the whole shrink.
                    Data.DeltaHeight = Data.rectMax.height - Data.rectMin.height;
                    Data.DeltaWidth = Data.rectMax.width - Data.rectMin.width;
                    Data.DeltaY = Data.rectMin.y - Data.rectMax.y;
                    Data.DeltaX = Data.rectMin.x - Data.rectMax.x;
                }
                // Layout runs once per Play, not every frame.
                inst = false;
            }
            #endregion
            
            
            if (Focus)
            {
                // анимация появления комикса и его уменьшения до полного размера
                #region colorPictures
                // анимация рамки
                float lastAlpha = 1.0f;
                // A picture's frame fades in only once the picture has settled and the previous
                // frame is fully opaque; lastAlpha carries that previous alpha and starts at 1 for
                // the first frame.
                foreach (DataPicture Data in ListComics[comicIndex].picture)
                {
                    if (Data.flag)
                    {
                        if (lastAlpha >= 1.0f && Data.FrameColor.a < 1.0f)
                        {
                            // The alpha rises by the fixed time step each Update, so with a 0.02
                            // step a fade takes 50 frames whatever the real frame rate.
                            Data.FrameColor.a += Time.fixedDeltaTime;
                        } lastAlpha = Data.FrameColor.a;
                        
                    } lastAlpha = Data.FrameColor.a;
                    
                }
                // flag means "every earlier picture has settled and its frame is opaque"; it
                // starts true so the first picture can begin.
                bool flag = true;
                lastAlpha = 1.0f;
                
                // анимация картинки
                foreach (DataPicture Data in ListComics[comicIndex].picture)
                {
                    // A picture fades in only after the previous picture is fully opaque and has
                    // settled.
                    if (lastAlpha>=1.0f && Data.color.a < 1.0f && flag)
					    Data.color.a += Time.fixedDeltaTime;

                    lastAlpha = Data.color.a;
                    // flag is cleared here and set again only if this picture finishes its shrink
                    // in this step.
                    flag = false;
                    if (lastAlpha >= 1.0f)
                    {
                        if (Data.timerImage <= 0.0f)
                        {
                            // Width and height shrink by their deltas times the time step while
                            // still above the panel size; position moves only while it is on the
                            // far side of the target in the direction of its delta.
                            if (Data.rectCurrent.height > Data.rectMin.height)
                                Data.rectCurrent.height -= Data.DeltaHeight * Time.fixedDeltaTime;
                            if (Data.rectCurrent.width > Data.rectMin.width)
                                Data.rectCurrent.width -= Data.DeltaWidth * Time.fixedDeltaTime;
                            if (Data.rectCurrent.x > Data.rectMin.x && Data.DeltaX < 0)
                                Data.rectCurrent.x += Data.DeltaX * Time.fixedDeltaTime;
                            if (Data.rectCurrent.x < Data.rectMin.x && Data.DeltaX > 0)
                                Data.rectCurrent.x += Data.DeltaX * Time.fixedDeltaTime;
                            if (Data.rectCurrent.y > Data.rectMin.y && Data.DeltaY < 0)
                                Data.rectCurrent.y += Data.DeltaY * Time.fixedDeltaTime;
                            if (Data.rectCurrent.y < Data.rectMin.y && Data.DeltaY > 0)
                                Data.rectCurrent.y += Data.DeltaY * Time.fixedDeltaTime;
                            // конец закрития
                            if (Data.rectCurrent.width <= Data.rectMin.width && Data.rectCurrent.height <= Data.rectMin.height)
                            {
                                // The rectangle snaps to the exact panel once both sizes reach it,
                                // which absorbs any overshoot from the last step.
                                Data.rectCurrent = Data.rectMin;
                                flag = true;
                            }
                        }
                        else
                        {
                            // ожидание закрытия , время ожидания timerimage
                            if (Input.GetMouseButtonDown(0))
                            {
                                Data.timerImage = 0.0f;
                            }
                            Data.timerImage -= Time.fixedDeltaTime;
                        }
                    }
                    Data.flag = flag;
                    
                    // A settled picture only passes the go-ahead on once its frame is fully
                    // opaque.
                    flag = flag && Data.FrameColor.a >= 1.0f;
                }
                

                // After the loop, lastAlpha and flag describe the last picture, so the close timer
                // runs only once the whole comic has settled.
                if (lastAlpha >= 1.0f && flag)
                {
                    timeClose += Time.fixedDeltaTime;
                }
                // With lifeTime 5 the comic closes about 5 seconds of stepped time after the last
                // panel and frame finish.
                if (timeClose >= lifeTime)
                {
                    // закрывает комикс через время lifeTime
                    flagPlay = false;
                    GamePause.Unpause();
                }
                #endregion
            }
        }
    }
}
