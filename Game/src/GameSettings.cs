/*
 * Keeps two copies of the player settings. _defVars holds the values last loaded or saved, and
 * _tempVars holds the values being edited and shown. The property setters change only _tempVars,
 * except quality, which also takes effect at once. Reset copies _defVars into _tempVars and
 * applies it. Save applies _tempVars, copies it into _defVars and writes a binary file. The
 * constructor, reached through Instance, loads that file and applies it to the window and
 * rendering.
 */
using UnityEngine;

public class GameSettings {

    #region Fields

    /// <summary>
    /// Holds the full-screen flag last passed to Screen.SetResolution by Apply.
    /// </summary>
    public bool isFullScreen = true;

    private Vars _tempVars;
    private Vars _defVars;
    public static GameSettings _instance;

    /// <summary>
    /// Written first in the file. Load rejects any file that does not start with this tag and falls
    /// back to defaults.
    /// </summary>
    private const string SettingsFormat = "settings-v1";

    #endregion
    /// <summary>
    /// Load runs first. The loop then points resolutionIndex at the list entry that matches the
    /// actual window size. If no entry matches, the loaded index stays. The change lives only in
    /// _tempVars until Save.
    /// </summary>
    public GameSettings() {

        // Инициализируем настройки, сначала достаем их из файла
        Load();
        // Теперь найдем индекс текущего разрешения для получившихся настроек
        for ( int i = 0 ; i < Screen.resolutions.Length ; i++ ) {
            Resolution res = Screen.resolutions[i];
            if ( res.width == Screen.width && res.height == Screen.height )
                resolutionIndex = i;
        }
    }
    /// <summary>
    /// A relative path, so the file is created in the process's working directory.
    /// </summary>
    public static string _fileName = "settings.sr";
    public float sMusic {
        get { return _tempVars.sMusic; }
        set { _tempVars.sMusic = value; }
    }

    public float sSounds {
        get { return _tempVars.sSounds; }
        set { _tempVars.sSounds = value; }
    }

    public int resolutionIndex {
        get { return _tempVars.resolutionIndex; }
        set { _tempVars.resolutionIndex = value; }
    }

    public bool fullScreen {
        get { return _tempVars.fullScreen; }
        set { _tempVars.fullScreen = value; }
    }

    public int quality {
        get { return _tempVars.quality; }
        set {
            _tempVars.quality = value;
            // Unlike the other setters, quality takes effect straight away, before Apply or Save.
            QualitySettings.SetQualityLevel(value);
        }
    }

    public float gammaCorrection {
        get { return _tempVars.gammaCorrection; }
        set { _tempVars.gammaCorrection = value; }
    }

    public bool showCursor {
        get { return _tempVars.showCursor; }
        set { _tempVars.showCursor = value; }
    }

    public static GameSettings Instance {
        // The first read builds the object, which loads the file and resizes the screen as a side
        // effect.
        get { return _instance ?? (_instance = new GameSettings()); }
    }

    public void Save() {
        // Вызываем Apply, что бы выражения настройки из _tempVars соответствовали действительности
        Apply();

        // Обновляем окно
        WindowMod.flagUpdate = 0.1f;

        // Заполняем структуру _defVars текущими параметрами
        _defVars.sMusic = _tempVars.sMusic;
        _defVars.sSounds = _tempVars.sSounds;
        _defVars.fullScreen = _tempVars.fullScreen;
        _defVars.resolutionIndex = _tempVars.resolutionIndex;
        _defVars.gammaCorrection = _tempVars.gammaCorrection;
        _defVars.quality = _tempVars.quality;
        _defVars.resolutionH = _tempVars.resolutionH;
        _defVars.resolutionW = _tempVars.resolutionW;
        _defVars.showCursor = _tempVars.showCursor;

        System.IO.Stream stream = null;
        try {
            // Получаем поток для записи данных в файл
            stream = new System.IO.FileStream( _fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write,
                System.IO.FileShare.Read );
            // Создаем объект для записи данных настроек
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter( stream );
            // И запсываем настройки по выбранному потоку
            writer.Write( SettingsFormat );
            writer.Write( _defVars.sMusic );
            writer.Write( _defVars.sSounds );
            writer.Write( _defVars.fullScreen );
            writer.Write( _defVars.resolutionIndex );
            writer.Write( _defVars.quality );
            writer.Write( _defVars.resolutionW );
            writer.Write( _defVars.resolutionH );
            writer.Write( _defVars.gammaCorrection );
            writer.Write( _defVars.showCursor );
            writer.Flush();
        } catch ( System.Exception e ) {
            Debug.LogError( e.ToString() );
        } finally {
            // И обязательно закрываем поток, иначе в файл ничего не попадет.
            if ( stream != null )
                stream.Close();
        }
    }

    public void Apply() {
        // Для начала применим настройки, не зависящие от экрана
        Screen.showCursor = showCursor;
        // Starts from the desktop resolution, which stays in use when resolutionIndex is past the
        // end of the list.
        int h = Screen.currentResolution.height;
        int w = Screen.currentResolution.width;
        if ( resolutionIndex < Screen.resolutions.Length ) {
            h = Screen.resolutions[resolutionIndex].height;
            w = Screen.resolutions[resolutionIndex].width;
        }
        // Portrait sizes are turned into landscape. For a 768x1024 entry, h becomes 768 and w
        // becomes 1024.
        if ( w < h ) {
            int t = h;
            h = w;
            w = t;
        }
        // When WindowUnity.Info.orientation is false, the window is forced to 600x600 and
        // windowed.
        if ( !WindowUnity.Info.orientation ) {
            fullScreen = false;
            h = 600;
            w = 600;
        }
        // A windowed size is clamped to the work area. For example, 1920x1080 with a 1280x1000
        // work area becomes 1280x1000.
        if ( !fullScreen ) {
            if ( w > WindowUnity.Info.workWidht )
                w = WindowUnity.Info.workWidht;
            if ( h > WindowUnity.Info.workHeight )
                h = WindowUnity.Info.workHeight;
        }

        // Теперь применим параметры самого экрана.
        WindowMod.flagUpdate = 0.1f;
        Screen.SetResolution( w, h, fullScreen );
        isFullScreen = fullScreen;

        // Обновляем окно
        WindowMod.flagUpdate = 0.1f;

        // Примененим настройки яркости
        RenderSettings.ambientLight = new Color( gammaCorrection, gammaCorrection, gammaCorrection, 1.0f );
        // И настройки качества
        QualitySettings.SetQualityLevel( quality );
    }

    /// <summary>
    /// Rebuilds the defaults from the desktop resolution, applies them and saves them.
    /// gammaCorrection and showCursor keep the Vars field defaults, 0 and false.
    /// </summary>
    public void Default() {
        // Обновляем окно
        WindowMod.flagUpdate = 0.1f;
        // Создаем новую структуру с настройками по умолчанию
        _defVars = new Vars {
            sMusic = 1.0f,
            sSounds = 0.5f,
            fullScreen = true,
            quality = 5,
            resolutionW = Screen.currentResolution.width,
            resolutionH = Screen.currentResolution.height,
        };
        _defVars.resolutionIndex = GetResolutionIndex( _defVars.resolutionW, _defVars.resolutionH );

        // Vars is a class, so this line makes both fields share one object. Reset then gives
        // _tempVars its own copy.
        _tempVars = _defVars;

        // Применяем их и записываем в файл
        Reset();
        Save();
    }

    /// <summary>
    /// Defaults are applied first, so the window has a known state when the file is missing or
    /// cannot be read.
    /// </summary>
    private void Load() {
        // Обновляем окно
        WindowMod.flagUpdate = 0.1f;
        // Создаем новую структуру с настройками по умолчанию
        _defVars = new Vars {
            sMusic = 1.0f,
            sSounds = 0.5f,
            fullScreen = true,
            quality = 5,
            resolutionW = Screen.currentResolution.width,
            resolutionH = Screen.currentResolution.height,
        };
        _defVars.resolutionIndex = GetResolutionIndex( _defVars.resolutionW, _defVars.resolutionH );

        // Применяем их до того, как будут загружены наши настройки
        Reset();
        System.IO.Stream stream = null;
        // With no file, the defaults already applied stay in force and nothing is written.
        if ( !System.IO.File.Exists( _fileName ) ) {
            return;
        }

        try {
            // Получаем поток для чтениия в файла
            stream = new System.IO.FileStream( _fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read );
            // Создаем объект для чтения данных настроек
            System.IO.BinaryReader reader = new System.IO.BinaryReader( stream );
            if ( reader.ReadString() != SettingsFormat )
                throw new System.IO.IOException( "Unknown settings format" );
            // И загружаем настройки
            _defVars = new Vars {
                sMusic = reader.ReadSingle(),
                sSounds = reader.ReadSingle(),
                fullScreen = reader.ReadBoolean(),
                resolutionIndex = reader.ReadInt32(),
                quality = reader.ReadInt32(),
                resolutionW = reader.ReadSingle(),
                resolutionH = reader.ReadSingle(),
                gammaCorrection = reader.ReadSingle(),
                showCursor = reader.ReadBoolean()
            };
            // После загрузки, обязательно применяем, загруженные настройки
            Reset();
        } catch ( System.Exception e ) {
            // Создаем новую структуру с настройками по умолчанию
            _defVars = new Vars {
                sMusic = 1.0f,
                sSounds = 0.5f,
                fullScreen = true,
                quality = 5,
                resolutionW = Screen.currentResolution.width,
                resolutionH = Screen.currentResolution.height,
            };
            _defVars.resolutionIndex = GetResolutionIndex( _defVars.resolutionW, _defVars.resolutionH );

            // Применяем их до того, как будут загружены наши настройки
            Reset();

            Debug.LogError( e.ToString() );
        } finally {
            if ( stream != null )
                stream.Close();
        }
    }

    /// <summary>
    ///     Сбрасывает настройки до загруженных.
    /// </summary>
    public void Reset() {
        // Creates a new object so that edits through the properties never change _defVars.
        _tempVars = new Vars {
            sMusic = _defVars.sMusic,
            sSounds = _defVars.sSounds ,
            fullScreen = _defVars.fullScreen,
            resolutionIndex = _defVars.resolutionIndex,
            quality = _defVars.quality,
            resolutionW = _defVars.resolutionW,
            resolutionH = _defVars.resolutionH,
            showCursor = _defVars.showCursor,
            gammaCorrection = _defVars.gammaCorrection
        };

        Apply();
    }

    /// <summary>
    /// Both sizes come from whole pixel counts, so the epsilon test only passes on an exact match.
    /// If 1920x1080 is entry 4, the result is 4. When nothing matches, the result is 0, the first
    /// listed resolution.
    /// </summary>
    public int GetResolutionIndex( float w, float h ) {
        for ( int i = 0 ; i < Screen.resolutions.Length ; i++ ) {
            Resolution res = Screen.resolutions[i];
            if ( System.Math.Abs( res.width - w ) < float.Epsilon && System.Math.Abs( res.height - h ) < float.Epsilon )
                return i;
        }
        return 0;
    }

    #region Nested type: Vars

    [System.Serializable]
    private class Vars {
        public float sMusic = 1.0f;
        public float sSounds;

        public bool fullScreen = true;
        public int resolutionIndex;
        public int quality;
        public float resolutionW;
        public float resolutionH;
        public float gammaCorrection;
        public bool showCursor;
    }

    #endregion
}
