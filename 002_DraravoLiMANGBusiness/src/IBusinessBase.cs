/*
 * Declares the trip and delivery operations: checking, downloading and saving trip and delivery
 * data, building query strings and load-data URLs, saving and processing load data, checking
 * printer layouts and processing questionnaire responses.
 */
using Draravo.LiMA_NG.Business.Others;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Business
{
    public interface IBusinessBase
    {
        
        bool IsExistingTrip(string tripNumber);

        
        Task<string> DownloadTripData(System.Uri targetUrl);

        
        /// <summary>
        /// isPaperlessDelivery and isDownloadNewDel default to false when omitted.
        /// </summary>
        Task<bool> SaveTripData(string dataString, bool isPaperlessDelivery = false, bool isDownloadNewDel = false);

        
        /// <summary>
        /// isSingleDelivery defaults to true when omitted.
        /// </summary>
        Task<bool> SaveSingleDeliveryData(string dataString, bool isSingleDelivery = true);

        string makeQueryString(List<KeyValuePair<string, string>> nvc);

        
        Uri MakeLoadDataURL(string tripNumber);
        /// <summary>
        /// save the downloaded Load Data
        /// </summary>
        /// <param name="dataString"></param>
        /// <returns></returns>
        
        Task SaveLoadData(string dataString, string tripNumber = "", int deliveryId = 0);

        
        Task<bool> ProcessLoadData(string tripNumber, int deliveryId);
        
        bool CheckforPrinterLayout(string templatetype, bool isNippRequest = false);

        /// <summary>
        /// 'Returns' the static form response loaded as part of the mobile record data
        /// </summary>
        
        Task ProcessQuestioneries(string formResponse, string materialNumber, string comment, int isReturn);


    }
}
