/*
 * Identifies a driver, vehicle or trailer from a typed or preset string, with the mode choosing
 * which repository lookup runs. In editable mode the forward button looks up the typed text and
 * exits forward only when an entity is found. In readonly mode, which SetReadonly sets after a
 * successful lookup, forward exits at once. The repository is fetched through the supplied getter
 * on the first lookup, and IdString and EtyType hold the outcome for the caller after exit.
 */
using System;
using System.Linq;
using JobLib;
using ModuleLib.Library;
using PopUpLib;
using SoundLib;
using XPFCore.Services.ServiceInterfaces;
using ServiceLib.ServiceInterfaces;
using ServiceLib.ServiceInterfaces.Proxies;
using XPFCore.Media;
using ServiceLib;

namespace ModuleLib.Modules
{
    public class EntityIdModule<TDriver, TVehicle, TTrailer> : ModuleBase<EntityIdModuleExitReason> 
        where TDriver : Entity 
        where TVehicle : Entity 
        where TTrailer : Entity
    {
        /// <summary>
        /// Stays null until the first lookup, then is reused for every later one.
        /// </summary>
        private IEntityRepository<TDriver, TVehicle, TTrailer> _repository;
        private readonly Func<IEntityRepository<TDriver, TVehicle, TTrailer>> _repositoryGetter;

        private IEntityIdModuleView _view;
        private bool _readonly;
        private EntityIdModuleMode _mode;
        
        /// <summary>
        /// A lookup fills only the field that matches the mode.
        /// </summary>
        private TDriver _selectedDriver;
        private TVehicle _selectedVehicle;
        private TTrailer _selectedTrailer;
        private string _entityType;

        private ILoggerService _logger;

        /// <summary>
        /// The proxies look up the shared popup and sound services on each call, so those services
        /// can be registered after this module is built.
        /// </summary>
        private readonly IPopUpService _popup = new PopupServiceProxy();
        private readonly ISoundService _sound = new SoundServiceProxy();

        private bool _manuallyLinked;

        private string _etyType;
        /// <summary>
        /// Reports the mode name, not the type of the entity found; EtyType holds that.
        /// </summary>
        public string EntityType { get { return _mode.ToString(); } }

        public EntityIdModule(IEntityIdModuleView view, EntityIdModuleMode mode,
            Func<IEntityRepository<TDriver, TVehicle, TTrailer>> repositoryGetter, ILoggerService logger)
        {
            this._view = view;
            this._mode = mode;
            _repositoryGetter = repositoryGetter;
            this._view.OnForward += OnForwardClick;
            this._view.OnBack += OnBackClick;
            // _readonly is still false here, so the view starts blank and editable.
            this._view.SetIdentification(string.Empty, _readonly);
            _logger = logger;
        }

        public bool ManuallyLinked
        {
            get { return _manuallyLinked; }
            set { _manuallyLinked = value; }
        }

        public bool Readonly
        {
            get { return _readonly; }
        }

        /// <summary>
        /// Back exits without any lookup and keeps whatever IdString was set earlier.
        /// </summary>
        private void OnBackClick()
        {
            _sound.PlaySound(Sound.OK);

            ExitModule(EntityIdModuleExitReason.BACK);
        }

        private void OnForwardClick()
        {
            _sound.PlaySound(Sound.OK);

            // Readonly means SetReadonly already confirmed the identity, so forward exits without
            // a new lookup.
            if (_readonly)
            {
                // don't do anything, we're readonly
                ExitModule(EntityIdModuleExitReason.FWD);
                return;
            }
            
            // this is for editable mode
            ResetSelectedEntity();
            // The selection was cleared just above, so any error return below leaves no old entity
            // selected.
            string identification = this._view.GetIdentification();

            // Blank or whitespace input shows an error and keeps the module open.
            if (string.IsNullOrWhiteSpace(identification))
            {
                _popup.ShowConfirmMsg("FillInInfoAsked", PopUpType.ERROR, null);
                return;
            }

            var oldIdString = identification;
            // On success the lookup may replace identification with the stored Reference of the
            // vehicle or trailer, so IdString gets that form, which may differ from what was
            // typed.
            if (!FetchSelectedEntity(ref identification))
            {
                _popup.ShowConfirmMsg("entityNotFound", PopUpType.ERROR, null);
                return;
            }

            LogDebug("setting IdString to {0} (was {1}) in OnForwardClick", identification, oldIdString);
            this.IdString = identification;

            ExitModule(EntityIdModuleExitReason.FWD);
        }

        public void SetReadonly(string identification)
        {
            // If the lookup fails, the module falls back to editable with an empty hint, which
            // also makes IdString empty, and the string and mode are logged.
            var oldIdString = identification;
            if (!FetchSelectedEntity(ref identification))
            {
                SetEditable("");
                _logger.Error(string.Format("could not identify entity using string '{0}' in mode {1}\n{2}", identification, _mode, Environment.StackTrace));
                return;
            }

            // Readonly is set only after a successful lookup, so readonly mode always has a
            // selected entity behind it.
            this._readonly = true;
            this._view.SetIdentification(identification, true);

            LogDebug("set IdString to {0} (was {1}) in SetReadOnly", identification, oldIdString);
            this.IdString = identification;
        }

        /// <summary>
        /// Clears the selection and shows hint as editable text; IdString takes the hint even
        /// though no lookup has run.
        /// </summary>
        public void SetEditable(string hint = "")
        {
            ResetSelectedEntity();
            _readonly = false;
            _view.SetIdentification(hint, false);
            LogDebug("set IdString to {0} in SetEditable", hint);
            this.IdString = hint;
        }

        /// <summary>
        /// Looks up by mode and stores the result in the matching selected field, with _etyType set
        /// to the runtime type name of the entity found, or to empty. Drivers leave identification
        /// as given, while vehicles and trailers replace it with their Reference. Any other mode
        /// finds nothing and returns false.
        /// </summary>
        private bool FetchSelectedEntity(ref string identification)
        {
            if (_repository == null)
                _repository = _repositoryGetter();

            bool isSet;
            switch (_mode)
            {
                case EntityIdModuleMode.DRIVER_BY_LOGIN:
                    _selectedDriver = _repository.GetDriverByLogin(identification);
                    isSet = (_selectedDriver != null);
                    _etyType = isSet ? _selectedDriver.GetType().Name : string.Empty;
                    break;
                case EntityIdModuleMode.VEHICLE_BY_REF:
                    _selectedVehicle = _repository.GetVehicleByRef(identification);
                    isSet = (_selectedVehicle != null);
                    _etyType = isSet ? _selectedVehicle.GetType().Name : string.Empty;
                    if ( isSet )
                        identification = _selectedVehicle.Reference;
                    break;

                case EntityIdModuleMode.TRAILER_BY_REF:
                    _selectedTrailer = _repository.GetTrailerByRef(identification);
                    isSet = (_selectedTrailer != null);
                    _etyType = isSet ? _selectedTrailer.GetType().Name : string.Empty;
                    if (isSet)
                        identification = _selectedTrailer.Reference;
                    break;

                default:
                    isSet = false;
                    break;
            }

            return isSet;
        }

        private void ResetSelectedEntity()
        {
            _selectedDriver = null;
            _selectedTrailer = null;
            _selectedVehicle = null;
        }

        /// <summary>
        /// Unlike SetEditable, this leaves IdString, EtyType and the readonly flag as they were.
        /// </summary>
        public void Reset()
        {
            ResetSelectedEntity();
            _view.SetIdentification(string.Empty, false);
        }

        public string IdString { get; private set; }

        public string EtyType
        {
            get { return _etyType; }
        }

        // 24274 - instrumentation content
        private void LogDebug(string format, params object[] parameters)
        {
            // Logging failures are swallowed, including a failure to log that failure, so debug
            // logging never throws into the caller.
            try
            {
                // replace null parameters so they show up in the log
                parameters = parameters.Select(o => o ?? "[real null]").ToArray();
                _logger.Debug("#24274 : " + format, parameters);
            }
            catch (Exception e)
            {
                try
                {
                    _logger.Debug("error while logging for 24274: " + e);
                }
                catch
                {
                    // nothing we can do
                }
            }
        }
    }
}
