/*
 * On Start, reads when the daily bonus was last granted, using DateTime.MinValue if it never was,
 * and compares that with the notification time for now. When the gap is at least 24 hours, it puts
 * the bonus prefab under a canvas, records the current time as the new grant time and saves it in
 * the background.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya {
	public class DailyBonusManager : View {

		private string _bonusTakeDateDSK = "bonusTakeDate_dsk";
		public DateTime bonusTakeTime;

		[Inject]
		public IDataService dataService {
			get;
			set;
		}

		protected override void Start(){

			base.Start();
			bonusTakeTime = dataService.GetValue(_bonusTakeDateDSK) == null ? DateTime.MinValue : (DateTime)dataService.GetValue(_bonusTakeDateDSK);

			CheckDailyBonus();
		}

		private void CheckDailyBonus(){
			if(CanHaveDailyBonus(bonusTakeTime, LocalNotificationManager.GetDailyBonusNotificationTime(DateTime.Now))){

				GameObject prefab = Resources.Load("MenuElements/DailyBonus") as GameObject;
				GameObject bonusObject = (GameObject)Instantiate(prefab);
				bonusObject.transform.SetParent(MenuUtil.FindParentCanvasTransform(null), false);
				bonusTakeTime = DateTime.Now;
				dataService.SetValue(_bonusTakeDateDSK,bonusTakeTime);
				dataService.SaveAsync();
			}
		}

		public bool CanHaveDailyBonus(DateTime lastTakeTime, DateTime bonusTime){

			// A grant at 10:00 yesterday against a bonus time of 09:00 today is 23 hours, so no
			// bonus; with MinValue as the last time, any ordinary bonus time qualifies.
			if((bonusTime - lastTakeTime).TotalHours < 24){
				return false;
			}else{
				return true;
			}
		}
	}
}
