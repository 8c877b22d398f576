/*
 * Places a payment effect at the screen point registered for the paid currency. The first show
 * argument is the payment data; on show it looks up that currency's point and moves there, or logs
 * a warning if none is shown.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
	public class GUIViewGameResourcePaymentEffect : GUIView {
		public PaymentData paymentData { get; private set; }

		public override void OnParams(object[] args) {
			// Expects args[0] to be PaymentData; another type makes the cast throw.
			this.paymentData = (PaymentData)args[0];
		}

		protected override void OnShow() {
			var currency = this.paymentData.gameResource;
			var point = GUIViewGameResourcePoint.GetPoint(currency);

			if (point == null) {
				Debug.LogWarning("No target view");
				return;
			}

			// Takes the point's position but keeps this object's own z.
			transform.position = point.point.position.Z(transform.position.z);
		}
	}
}
