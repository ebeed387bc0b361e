/*
 * Runs as one persistent scene object that drives a left and a right force platform. It asks
 * KFORCE_Localization to find their ports, starts both KFORCE_Listener instances once localization
 * reports them, and tracks progress in state. Localization and the listeners call back through
 * SetAllPortsFound, AutoStartListeningFromPlatforms and ReaderConnectionFail; the last of these
 * stops everything and restarts the search. Raw corner loads from both listeners are combined into
 * per-board and whole-stance centres of mass in unit coordinates, where (0.5, 0.5) stands for no
 * load. Each fixed step samples that centre into a buffer, and GetAverageUnitCenterOfMass returns
 * its smoothed value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static LorreNix.KFORCEPackage.KFORCE_Listener.Data;

namespace LorreNix.KFORCEPackage
{
	public class KFORCE_Manager : MonoBehaviour
	{
		/// <summary>
		/// L'instance globale du KFORCE_Manager.
		/// </summary>
		public static KFORCE_Manager instance = null;

		[Header("Core elements")]
		public KFORCE_Localization localization;
		public KFORCE_Listener listenerLeft;
		public KFORCE_Listener listenerRight;
		public KFORCE_Settings settings;
		public KFORCE_Input inputs;
		public KFORCE_FileManager fileManager;

		[Header("Values")]
		public KFORCE_Manager.State state;

		[Header("Settings")]
		public bool searchPlatformsOnStart = true;
		public bool readPlatformsOnStart = true;
		public bool autoTareOnStart = true;
		/// <summary>
		/// Length of the smoothing window, converted to a sample count at 50 samples per second in
		/// FixedUpdate, so the default 0.5 gives 25 samples.
		/// </summary>
		public float StoredDurationSeconds = 0.5f;
		public KFORCE_Listener.Data.WeightType weightType;

		public bool verbose_debugLocalization = true;
		public bool verbose_debugLocalizationError = true;
		public bool verbose_debugListener = true;
		public bool verbose_debugListenerError = true;

		/// <summary>
		/// Set after a reader connection failure so that the next successful search starts
		/// listening even when readPlatformsOnStart is false.
		/// </summary>
		bool internal_readPlatformsOnStart = false;
		/// <summary>
		/// Static copies filled in Awake; other classes and the centre-of-mass maths read the
		/// subsystems through these rather than through instance.
		/// </summary>
		public static KFORCE_Localization Localization;
		public static KFORCE_Settings Settings;
		public static KFORCE_Input Inputs;
		public static KFORCE_FileManager FileManager;
		/// <summary>
		/// Written only through SetAllPortsFound, which StartSearchingForPlatforms clears before
		/// each search.
		/// </summary>
		private bool _allPortsFound = false;
		public enum State
		{
			Inactive,
			Searching,
			PlatformsFound,
			Reading,
			Stopped
		}

		/// <summary>
		/// Picks the French text only when the current I2 language name is exactly "French"; any
		/// other language gets English, and a value outside the switch returns an empty string.
		/// </summary>
		public string Translate(State state)
		{
			string fr = string.Empty;
			string en = string.Empty;
			switch (state)
			{
				case State.Inactive:
					fr = "En Attente";
					en = "Inactive";
					break;
				case State.Searching:
					fr = "Recherche";
					en = "Searching";
					break;
				case State.PlatformsFound:
					fr = "Plateformes trouvées";
					en = "Platforms found";
					break;
				case State.Reading:
					fr = "Lecture";
					en = "Reading";
					break;
				case State.Stopped:
					fr = "Arrêt";
					en = "Stopped";
					break;
			}
			return (I2.Loc.LocalizationManager.CurrentLanguage == "French") ? fr : en;
		}

		private void Awake()
		{
			// A second manager destroys its own object and leaves the static references to the first.
			if (instance == null || instance == this)
			{
				instance = this;
			}
			else
			{
				Destroy(base.gameObject);
				return;
			}

			// Publishing the static references here means Settings is only available after this
			// Awake has run, and the centre-of-mass methods depend on it.
			Localization = localization;
			Settings = settings;
			Inputs = inputs;
			FileManager = fileManager;

			// Keeps the manager and its static references alive across scene loads.
			DontDestroyOnLoad(this.gameObject);
		}

		// Use this for initialization
		void Start()
		{
			if (searchPlatformsOnStart)
			{
				StartSearchingForPlatforms();
			}
		}

		// Update is called once per frame
		void Update()
		{
			// Nothing in this method moves state back out of Reading; it becomes Reading only once
			// both listeners report receiving.
			if (IsReading())
			{
				state = State.Reading;
			}
			// Stops search and listeners when localization is still searching but its search is no
			// longer valid and not all ports were found.
			if (!localization.IsSearchingValid() && !IsAllPortsFound() && localization.IsSearching())
			{
				ForceStop();
			}
		}

		private Vector2 _lastPosition = new Vector2();
		List<Vector2> _positions = new List<Vector2>();
		private Vector2 _smoothPosition;

		private void FixedUpdate()
		{
			// Each step appends the latest raw centre, keeps at most 100 samples, takes a weighted
			// average, then moves halfway from the previous output, which adds a second layer of
			// smoothing.
			_smoothPosition = Vector2.zero;
			_positions.Add(GetAverageUnitCenterOfMassRaw());
			while (_positions.Count > 100)
			{
				_positions.RemoveAt(0);
			}
			// Because the buffer holds 100 samples, durations above 2 seconds are cut to 100
			// samples by the Min inside the weighted average.
			_smoothPosition = MoyenneGlissantePonderee(Mathf.RoundToInt(StoredDurationSeconds * 50));
			_smoothPosition = Vector2.Lerp(_lastPosition, _smoothPosition, .5f);
			_lastPosition = _smoothPosition;
		}

		/// <summary>
		/// Plain mean of the latest samples; an even count is reduced by one, so 4 averages 3
		/// samples, and it returns zero when fewer than count samples exist or count is below 3.
		/// </summary>
		private Vector2 MoyenneGlissante(int count)
		{
			if (count < 3 || _positions.Count < count)
				return Vector2.zero;

			//S'assure que count soit impair
			count = count % 2 == 0 ? count - 1 : count;

			//Prise des dernieres positions
			Vector2 moyenne = new Vector2();
			for (int i = 0; i < count; i++)
			{
				moyenne += _positions[_positions.Count - 1 - i];
			}
			return moyenne / count;
		}

		/// <summary>
		/// The newest sample gets weight count and the oldest weight 1; for count 3 the weights are
		/// 3, 2 and 1, summing to 6. A count of 0 returns the newest sample unchanged.
		/// </summary>
		private Vector2 MoyenneGlissantePonderee(int count)
		{
			if (_positions.Count == 0)
				return Vector2.zero;

			if (count == 0 && _positions.Count != 0)
			{
				return _positions[_positions.Count - 1];
			}

			//Prise des dernieres positions
			count = Mathf.Min(_positions.Count, count);
			float sum = 0;
			Vector2 moyenne = new Vector2();
			for (int i = 0; i < count; i++)
			{
				float weight = count - i;
				sum += weight;
				moyenne += weight * _positions[_positions.Count - 1 - i];
			}
			return moyenne / sum;
		}

		public KFORCE_Listener.Data.TickInformation GetLeftWeightsRaw()
		{
			// Every accessor below re-fetches the tick with RAW weighting and factor 1, so the
			// sums combine separate reads.
			return listenerLeft.platformData.GetWeights(KFORCE_Listener.Data.WeightType.RAW, 1f);
		}
		public float GetLeftWeight_FrontLeftRaw()
		{
			return GetLeftWeightsRaw().frontLeft;
		}
		public float GetLeftWeight_FrontRightRaw()
		{
			return GetLeftWeightsRaw().frontRight;
		}
		public float GetLeftWeight_RearLeftRaw()
		{
			return GetLeftWeightsRaw().rearLeft;
		}
		public float GetLeftWeight_RearRightRaw()
		{
			return GetLeftWeightsRaw().rearRight;
		}
		public float GetLeftWeight_FrontRaw()
		{
			return GetLeftWeightsRaw().frontLeft + GetLeftWeightsRaw().frontRight;
		}
		public float GetLeftWeight_RearRaw()
		{
			return GetLeftWeightsRaw().rearLeft + GetLeftWeightsRaw().rearRight;
		}
		public float GetLeftWeight_LeftRaw()
		{
			return GetLeftWeightsRaw().frontLeft + GetLeftWeightsRaw().rearLeft;
		}
		public float GetLeftWeight_RightRaw()
		{
			return GetLeftWeightsRaw().frontRight + GetLeftWeightsRaw().rearRight;
		}
		public float GetLeftWeight_TotalRaw()
		{
			return GetLeftWeight_FrontRaw() + GetLeftWeight_RearRaw();
		}

		public KFORCE_Listener.Data.TickInformation GetRightWeightsRaw()
		{
			return listenerRight.platformData.GetWeights(KFORCE_Listener.Data.WeightType.RAW, 1f);
		}
		public float GetRightWeight_FrontLeftRaw()
		{
			return GetRightWeightsRaw().frontLeft;
		}
		public float GetRightWeight_FrontRightRaw()
		{
			return GetRightWeightsRaw().frontRight;
		}
		public float GetRightWeight_RearLeftRaw()
		{
			return GetRightWeightsRaw().rearLeft;
		}
		public float GetRightWeight_RearRightRaw()
		{
			return GetRightWeightsRaw().rearRight;
		}
		public float GetRightWeight_FrontRaw()
		{
			return GetRightWeightsRaw().frontLeft + GetRightWeightsRaw().frontRight;
		}
		public float GetRightWeight_RearRaw()
		{
			return GetRightWeightsRaw().rearLeft + GetRightWeightsRaw().rearRight;
		}
		public float GetRightWeight_LeftRaw()
		{
			return GetRightWeightsRaw().frontLeft + GetRightWeightsRaw().rearLeft;
		}
		public float GetRightWeight_RightRaw()
		{
			return GetRightWeightsRaw().frontRight + GetRightWeightsRaw().rearRight;
		}
		public float GetRightWeight_TotalRaw()
		{
			return GetRightWeight_FrontRaw() + GetRightWeight_RearRaw();
		}

		public float GetWeight_TotalRaw()
		{
			return GetLeftWeight_TotalRaw() + GetRightWeight_TotalRaw();
		}

		public float GetWeight_FrontRaw()
		{
			return GetLeftWeight_FrontRaw() + GetRightWeight_FrontRaw();
		}

		public float GetWeight_RearRaw()
		{
			return GetLeftWeight_RearRaw() + GetRightWeight_RearRaw();
		}

		/// <summary>
		/// For the whole stance the left side is the entire left board and the right side the
		/// entire right board.
		/// </summary>
		public float GetWeight_LeftRaw()
		{
			return GetLeftWeight_TotalRaw();
		}

		public float GetWeight_RightRaw()
		{
			return GetRightWeight_TotalRaw();
		}

		/// <summary>
		/// Calcul du centre unitaire de la masse à gauche (sans prendre en compte l'impact de la plateforme de droite)
		/// </summary>
		public Vector2 GetUnitCenterOfMass_LeftRaw()
		{
			// With no load the centre is the board's middle, which also avoids dividing by zero.
			if (GetLeftWeight_TotalRaw() == 0)
			{
				return new Vector2(.5f, .5f);
			}
			else
			{
				// x is the share of load on the right sensors and y the share on the front
				// sensors; front-right 10 and rear-right 10 out of 40 gives x = 0.5.
				float x = GetLeftWeight_RightRaw() / GetLeftWeight_TotalRaw();
				float y = GetLeftWeight_FrontRaw() / GetLeftWeight_TotalRaw();
				return new Vector2(x, y);
			}
		}
		/// <summary>
		/// Calcul du centre unitaire de la masse à droite (sans prendre en compte l'impact de la plateforme de gauche)
		/// </summary>
		public Vector2 GetUnitCenterOfMass_RightRaw()
		{
			if (GetRightWeight_TotalRaw() == 0)
			{
				return new Vector2(.5f, .5f);
			}
			else
			{
				float x = GetRightWeight_RightRaw() / GetRightWeight_TotalRaw();
				float y = GetRightWeight_FrontRaw() / GetRightWeight_TotalRaw();
				return new Vector2(x, y);
			}
		}
		/// <summary>
		/// Calcul du centre unitaire de la masse en prenant en compte la masse des deux plateformes
		/// </summary>
		public Vector2 GetAverageUnitCenterOfMassRaw()
		{
			if (GetWeight_TotalRaw() == 0)
			{
				return new Vector2(.5f, .5f);
			}
			else
			{
				// Simplifies to SensorDistanceHorizontal + PlatformSpace + PlatformSizeHorizontal,
				// which is 390 with the default settings.
				float totalDistance = (2 * Settings.SensorDistanceHorizontal) + Settings.PlatformSpace + Settings.PlatformSizeHorizontal - Settings.SensorDistanceHorizontal;

				// The left board's unit x is squeezed into [0, 125/390], about [0, 0.32] with the
				// defaults.
				float LeftUnitCenterX = ((GetUnitCenterOfMass_LeftRaw().x) * Settings.SensorDistanceHorizontal) / totalDistance;
				float LeftUnitCenterY = GetUnitCenterOfMass_LeftRaw().y;

				// The right board's unit x is shifted into [1 - 125/390, 1], about [0.68, 1] with
				// the defaults.
				float RightUnitCenterX = (1f - (Settings.SensorDistanceHorizontal / totalDistance)) + ((GetUnitCenterOfMass_RightRaw().x) * Settings.SensorDistanceHorizontal) / totalDistance;
				float RightUnitCenterY = GetUnitCenterOfMass_RightRaw().y;

				Vector2 LeftPosition = new Vector2(LeftUnitCenterX, LeftUnitCenterY);
				Vector2 RightPosition = new Vector2(RightUnitCenterX, RightUnitCenterY);
				// The two board centres are blended in proportion to each board's total load.
				return (LeftPosition * GetLeftWeight_TotalRaw() + RightPosition * GetRightWeight_TotalRaw()) / GetWeight_TotalRaw();
			}

		}
		/// <summary>
		/// Calcul du centre unitaire de la masse en prenant en compte la masse des deux plateformes
		/// </summary>
		public Vector2 GetDirectAverageUnitCenterOfMassRaw()
		{
			if (GetWeight_TotalRaw() == 0)
			{
				return new Vector2(.5f, .5f);
			}
			else
			{
				float totalDistance = (2 * Settings.SensorDistanceHorizontal) + Settings.PlatformSpace + Settings.PlatformSizeHorizontal - Settings.SensorDistanceHorizontal;

				float LeftUnitCenterX = ((GetUnitCenterOfMass_LeftRaw().x) * Settings.SensorDistanceHorizontal) / totalDistance;
				float LeftUnitCenterY = GetUnitCenterOfMass_LeftRaw().y;

				float RightUnitCenterX = (1f - (Settings.SensorDistanceHorizontal / totalDistance)) + ((GetUnitCenterOfMass_RightRaw().x) * Settings.SensorDistanceHorizontal) / totalDistance;
				float RightUnitCenterY = GetUnitCenterOfMass_RightRaw().y;

				Vector2 LeftPosition = new Vector2(LeftUnitCenterX, LeftUnitCenterY);
				Vector2 RightPosition = new Vector2(RightUnitCenterX, RightUnitCenterY);

				// Clamping each board's load at 10 keeps a heavily loaded board from dominating
				// the blend beyond that amount.
				float LeftWeight = Mathf.Clamp(GetLeftWeight_TotalRaw(), 0, 10);
				float RightWeight = Mathf.Clamp(GetRightWeight_TotalRaw(), 0, 10);

				Vector2 finalPosition = (LeftPosition * LeftWeight + RightPosition * RightWeight) / (LeftWeight + RightWeight);
				// A board carrying less than 2 is ignored in favour of the other board's position;
				// when both are below 2 the left position wins because it is assigned last.
				if (GetLeftWeight_TotalRaw() < 2)
					finalPosition = RightPosition;
				if (GetRightWeight_TotalRaw() < 2)
					finalPosition = LeftPosition;

				// Subtracting and re-adding 0.5 leaves x unchanged, so only the clamp to [0, 1]
				// acts on it.
				return new Vector2(Mathf.Clamp01((finalPosition.x - .5f) + .5f), finalPosition.y);
			}

		}
		/// <summary>
		/// Calcul du centre unitaire de la masse en prenant en compte la masse des deux plateformes
		/// </summary>
		public Vector2 GetTriangularAverageUnitCenterOfMassRaw()
		{
			// Places the eight sensors at unit corners, with the left board spanning x from 0 to
			// centerOffsetX and the right board from 1 - centerOffsetX to 1.
			float totalDistance = (2 * Settings.SensorDistanceHorizontal) + Settings.PlatformSpace + Settings.PlatformSizeHorizontal - Settings.SensorDistanceHorizontal;

			float centerOffsetX = Settings.SensorDistanceHorizontal / totalDistance;

			Vector2 frontLeft = new Vector2(0, 1);
			Vector2 frontRight = new Vector2(centerOffsetX, 1);
			Vector2 rearLeft = new Vector2(0, 0);
			Vector2 rearRight = new Vector2(centerOffsetX, 0);

			Vector2 frontLeft2 = new Vector2(1 - centerOffsetX, 1);
			Vector2 frontRight2 = new Vector2(1, 1);
			Vector2 rearLeft2 = new Vector2(1 - centerOffsetX, 0);
			Vector2 rearRight2 = new Vector2(1, 0);


			Vector2 positionFront;
			if (GetWeight_FrontRaw() == 0)
			{
				positionFront = new Vector2(.5f, 1);
			}
			else
			{
				// All four front sensors are merged into one front point, while each board keeps
				// its own rear point, giving three weighted points in total.
				positionFront = (frontLeft * GetLeftWeight_FrontLeftRaw() + frontRight * GetLeftWeight_FrontRightRaw() + frontLeft2 * GetRightWeight_FrontLeftRaw() + frontRight2 * GetRightWeight_FrontRightRaw()) / GetWeight_FrontRaw();
			}

			Vector2 positionRearLeft;
			if (GetLeftWeight_RearRaw() == 0)
			{
				positionRearLeft = new Vector2(centerOffsetX / 2f, 0);
			}
			else
			{
				positionRearLeft = (rearLeft * GetLeftWeight_RearLeftRaw() + rearRight * GetLeftWeight_RearRightRaw()) / GetLeftWeight_RearRaw();
			}

			Vector2 positionRearRight;
			if (GetRightWeight_RearRaw() == 0)
			{
				positionRearRight = new Vector2(1 / centerOffsetX / 2f, 0);
			}
			else
			{
				positionRearRight = (rearLeft2 * GetRightWeight_RearLeftRaw() + rearRight2 * GetRightWeight_RearRightRaw()) / GetRightWeight_RearRaw();
			}


			// With no load on either board the centre is reported as the middle, as above.
			if (GetWeight_TotalRaw() == 0)
			{
				return new Vector2(.5f, .5f);
			}
			// The three points are weighted by front load, left rear load and right rear load,
			// which together make up the total load.
			return (positionFront * GetWeight_FrontRaw() + positionRearLeft * GetLeftWeight_RearRaw() + positionRearRight * GetRightWeight_RearRaw()) / GetWeight_TotalRaw();
		}

		/// <summary>
		/// Retourne le centre de masse unitaire lissé qui prend en compte le poids des plateformes.
		/// </summary>
		public Vector2 GetAverageUnitCenterOfMass()
		{
			return _smoothPosition;
		}

		/// <summary>
		/// This function is called by KFORCE_Localization. Don't call it manually
		/// </summary>
		/// <param name="value"></param>
		internal void SetAllPortsFound(bool value)
		{
			// Reset to false by StartSearchingForPlatforms; the Update watchdog reads it through
			// IsAllPortsFound.
			this._allPortsFound = value;

		}

		/// <summary>
		/// This function is called by KFORCE_Listener. Don't call it manually
		/// </summary>
		internal void ReaderConnectionFail()
		{
			Debug.LogError("ReaderConnectionFail");
			this.ForceStop();
			// Forces the next AutoStartListeningFromPlatforms to listen, and the search is started
			// with force set.
			internal_readPlatformsOnStart = true;
			this.StartSearchingForPlatforms(true);
		}

		/// <summary>
		/// Start searching for devices to listen
		/// </summary>
		/// <param name="force">Force search even if already searching and update time since last search</param>
		public void StartSearchingForPlatforms(bool force = false)
		{
			if (!localization)
			{
				// Falls back to any KFORCE_Localization in the scene when none is assigned in the
				// inspector.
				localization = FindObjectOfType<KFORCE_Localization>();
				if (!localization)
				{
					Debug.Log("ERROR: Can't find KFORCELocalization");
					return;
				}
			}
			this.SetAllPortsFound(false);
			state = State.Searching;
			localization.StartSearchingPlatforms(force);
		}
		Coroutine C_StartListeningFromPlatforms = null;
		public void StartListeningFromPlatforms()
		{
			// The stored coroutine handle prevents a second start while one is running; the
			// coroutine clears it when it finishes.
			if (C_StartListeningFromPlatforms == null)
				C_StartListeningFromPlatforms = StartCoroutine(_StartListeningFromPlatforms());
		}
		IEnumerator _StartListeningFromPlatforms()
		{
			Debug.Log("StartListeningFromPlatforms");
			Debug.Log("Setup listeners");
			listenerLeft.autoTareOnStart = autoTareOnStart;
			listenerRight.autoTareOnStart = autoTareOnStart;

			//On s'assure ici que le seach est bien fini
			localization.ForceStop();
			// Realtime waits ignore Time.timeScale, so the startup sequence still proceeds when
			// the game is paused.
			yield return new WaitForSecondsRealtime(1);


			yield return new WaitForEndOfFrame();
			Debug.Log("Start left platform");
			// The two boards are opened on separate frames, using the port names found by
			// localization.
			listenerLeft.StartListening(localization.foundPortNameLeft);

			yield return new WaitForEndOfFrame();
			Debug.Log("Start right platform");
			listenerRight.StartListening(localization.foundPortNameRight);

			yield return new WaitForSecondsRealtime(3);
			// Three seconds after both listeners start, a state still at PlatformsFound means
			// Update never saw both boards receiving, so the manager stops and searches again.
			if (state == State.PlatformsFound && readPlatformsOnStart)
			{
				ForceStop();
				readPlatformsOnStart = true;
				StartSearchingForPlatforms(force: false);
			}
			C_StartListeningFromPlatforms = null;
		}

		/// <summary>
		/// This function is called by KFORCE_Localization. Don't call it manually
		/// </summary>
		internal static void AutoStartListeningFromPlatforms()
		{
			// Static so that localization can trigger it without holding a reference; without an
			// instance it does nothing.
			if (instance != null)
			{
				instance.state = State.PlatformsFound;
				if (instance.readPlatformsOnStart || instance.internal_readPlatformsOnStart)
				{
					instance.StartListeningFromPlatforms();
				}
			}
		}

		/// <summary>
		/// Stop listeners and search
		/// </summary>
		internal void ForceStop()
		{
			// Unity's object truth test skips any subsystem that is unassigned or destroyed.
			if (localization)
				localization.ForceStop();
			if (listenerLeft)
				listenerLeft.ForceStop();
			if (listenerRight)
				listenerRight.ForceStop();
			state = State.Stopped;
		}

		/// <summary>
		/// Return true if search status is valid
		/// </summary>
		/// <returns></returns>
		public bool IsSearchingValid()
		{
			return localization.IsSearchingValid();
		}

		/// <summary>
		/// Return true if all platforms have been found on computer
		/// </summary>
		/// <returns></returns>
		public bool IsAllPortsFound()
		{

			return _allPortsFound;
		}

		/// <summary>
		/// Return true if platforms data are initialized
		/// </summary>
		/// <returns></returns>
		public bool IsReadingInitialized()
		{
			// Requires both boards; one initialized board alone returns false.
			return listenerLeft.platformData.IsInitialized() && listenerRight.platformData.IsInitialized();
		}

		/// <summary>
		/// Return true if platforms packets are receiving
		/// </summary>
		/// <returns></returns>
		public bool IsReading()
		{
			return listenerLeft.platformData.IsReceiving() && listenerRight.platformData.IsReceiving();
		}


		/// <summary>
		/// Redefinit le poids de référence des plateformes
		/// </summary>
		public void TarePlatforms()
		{
			// Each board is tared using the port name localization found for it.
			listenerLeft.platformData.Tare(localization.foundPortNameLeft);
			listenerRight.platformData.Tare(localization.foundPortNameRight);
		}

		public void SetSmoothDurationSeconds(float value)
		{
			// Takes effect at the next FixedUpdate.
			StoredDurationSeconds = value;
		}

		public static bool IsNull()
		{

			// The comparison uses Unity's overloaded equality, so a destroyed manager also counts
			// as null.
			return instance == null;
		}

		public static bool IsNotNull()
		{

			return instance != null;
		}
	}
}
