/*
 * Sets which buttons, option controls and panels of the direct-play screen are visible and
 * enabled, from a single bit-flag value. SetStatus first clears every flag through ResetStatus,
 * then turns on each property whose bit is set in the CtrlStatusType value, so any flag not passed
 * ends up false. State is written onto the DirectPlayingViewModel given to the constructor and
 * onto its OptionsSettingVm and RefereeLiveVm children, which must be non-null before either
 * method runs.
 */
using FenneNia.Hearthstone.ViewModels;

namespace FenneNia.Hearthstone.Common
{
    internal class StatusManager{
        /// <summary>
        /// The view model whose properties both methods rewrite, kept for the manager's whole
        /// lifetime.
        /// </summary>
        private readonly DirectPlayingViewModel _source;

        public StatusManager(DirectPlayingViewModel source){
            _source = source;
        }

        /// <summary>
        /// Turns every controlled flag off across three groups: the main screen's victory, result,
        /// completed and exit commands; the option and ready, begin and invite controls; and the
        /// referee live and reward panels.
        /// </summary>
        public void ResetStatus(){
            _source.IsLeftVictoryCmdVisible = false;
            _source.IsLeftVictoryCmdEanble = false;
            _source.IsRightVictoryCmdVisible = false;
            _source.IsRightVictoryCmdEnable = false;
            _source.IsCompletedCmdVisible = false;
            _source.IsResultCmdVisible = false;
            _source.IsResultCmdEnable = false;
            _source.IsExitEnable = false;

            _source.OptionsSettingVm.IsOptionVisible = false;
            _source.OptionsSettingVm.IsOptionsEnable = false;
            _source.OptionsSettingVm.IsReadyCmdVisible = false;
            _source.OptionsSettingVm.IsReadyCmdEnable = false;
            _source.OptionsSettingVm.IsBeginCmdVisible = false;
            _source.OptionsSettingVm.IsBeginCmdEnable = false;
            _source.OptionsSettingVm.IsInviteCmdVisible = false;

            _source.RefereeLiveVm.IsRefereeLiveVisible = false;
            _source.RefereeLiveVm.IsRewardVisible = false;
        }

        /// <summary>
        /// Each check masks the value and compares it with the flag, so combined values work. For
        /// example, IsReadyCmdVisible | IsReadyCmdEnable shows and enables the ready command, while
        /// every other control stays hidden and disabled.
        /// </summary>
        public void SetStatus(CtrlStatusType type){
            // Resetting first makes each call set the whole state rather than add to it. Without
            // it, flags from the previous status would stay on.
            ResetStatus();
            if ((type & CtrlStatusType.IsLeftVictoryCmdVisible) == CtrlStatusType.IsLeftVictoryCmdVisible){
                _source.IsLeftVictoryCmdVisible = true;
            }
            if ((type & CtrlStatusType.IsLeftVictoryCmdEanble) == CtrlStatusType.IsLeftVictoryCmdEanble){
                _source.IsLeftVictoryCmdEanble = true;
            }
            if ((type & CtrlStatusType.IsRightVictoryCmdVisible) == CtrlStatusType.IsRightVictoryCmdVisible){
                _source.IsRightVictoryCmdVisible = true;
            }
            if ((type & CtrlStatusType.IsRightVictoryCmdEnable) == CtrlStatusType.IsRightVictoryCmdEnable){
                _source.IsRightVictoryCmdEnable = true;
            }
            if ((type & CtrlStatusType.IsResultCmdVisible) == CtrlStatusType.IsResultCmdVisible){
                _source.IsResultCmdVisible = true;
            }
            if ((type & CtrlStatusType.IsResultCmdEnable) == CtrlStatusType.IsResultCmdEnable){
                _source.IsResultCmdEnable = true;
            }
            if ((type & CtrlStatusType.IsCompletedCmdVisible) == CtrlStatusType.IsCompletedCmdVisible){
                _source.IsCompletedCmdVisible = true;
            }
            if ((type & CtrlStatusType.IsExitEnable) == CtrlStatusType.IsExitEnable){
                _source.IsExitEnable = true;
            }

            // Option, ready, begin and invite controls live on the options child view model, not
            // on the source itself.
            if ((type & CtrlStatusType.IsOptionVisible) == CtrlStatusType.IsOptionVisible){
                _source.OptionsSettingVm.IsOptionVisible = true;
            }

            if ((type & CtrlStatusType.IsOptionsEnable) == CtrlStatusType.IsOptionsEnable){
                _source.OptionsSettingVm.IsOptionsEnable = true;
            }
            if ((type & CtrlStatusType.IsReadyCmdVisible) == CtrlStatusType.IsReadyCmdVisible){
                _source.OptionsSettingVm.IsReadyCmdVisible = true;
            }
            if ((type & CtrlStatusType.IsReadyCmdEnable) == CtrlStatusType.IsReadyCmdEnable){
                _source.OptionsSettingVm.IsReadyCmdEnable = true;
            }
            if ((type & CtrlStatusType.IsBeginCmdVisible) == CtrlStatusType.IsBeginCmdVisible){
                _source.OptionsSettingVm.IsBeginCmdVisible = true;
            }
            if ((type & CtrlStatusType.IsBeginCmdEnable) == CtrlStatusType.IsBeginCmdEnable){
                _source.OptionsSettingVm.IsBeginCmdEnable = true;
            }
            if ((type & CtrlStatusType.IsInviteCmdVisible) == CtrlStatusType.IsInviteCmdVisible){
                _source.OptionsSettingVm.IsInviteCmdVisible = true;
            }

            // The referee and reward panels are set on the referee child view model.
            if ((type & CtrlStatusType.IsRefereeLiveVisible) == CtrlStatusType.IsRefereeLiveVisible){
                _source.RefereeLiveVm.IsRefereeLiveVisible = true;
            }

            if ((type & CtrlStatusType.IsRewardVisible) == CtrlStatusType.IsRewardVisible){
                _source.RefereeLiveVm.IsRewardVisible = true;
            }
        }
    }
}
