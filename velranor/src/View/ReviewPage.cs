/*
 * Drives design-review sharing as chains of requests, where each reply's listener issues the next
 * call. Sharing turns a picked design into JSON, then asks for a share code, then an upload
 * target. The file is uploaded unless the target reports it already exists, the upload is
 * confirmed, and the share list is reloaded. Opening by code fetches the share's details,
 * downloads and draws its JSON, then lists its pins. The review field carries the design being
 * shared through these steps, and designParts keeps the rows of list_design aligned with their
 * parts.
 */
using DranoTro;
using DranoTro.Model;
using EDA_Frame.Oss;
using Newtonsoft.Json;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using velranor.Controller;
using velranor.Model;

namespace velranor.View
{
    /// <summary>
    /// Design review: sharing a design as its JSON under a share code, my shares, opening a shared
    /// design by its code and the issue pins on it; a token to share a design into the library.
    /// </summary>
    public partial class ReviewPage : BaseDialog
    {
        public ReviewPage()
        {
            InitializeComponent();
        }

        private ReviewMgrCtrl Ctrl => Global.GetCtr<ReviewMgrCtrl>();
        /// <summary>
        /// Trimming and upper-casing make " ab12" and "AB12" name the same share.
        /// </summary>
        private string Code => text_code.Text.Trim().ToUpperInvariant();
        private NewHttpsCreateIssuePins_Return SelPin => list_pins.SelectedItem as NewHttpsCreateIssuePins_Return;
        /// <summary>
        /// Set by btn_share_Click and read by every listener in the share chain, which therefore
        /// assumes a share has been started.
        /// </summary>
        private ReviewFile review;
        /// <summary>
        /// Entry i belongs to row i of list_design; btn_pin_Click relies on this.
        /// </summary>
        private List<KeyValuePair<string, SchPartData>> designParts = new List<KeyValuePair<string, SchPartData>>();

        public override void OpenView()
        {
            ShowMember(list_shares, "shareCode");
            ShowMember(list_pins, "content");
        }

        private void Say(string text)
        {
            label_msg.Text = text;
        }

        public override void RegisterListen()
        {
            Listen(ViewCmd.InitShareCom_Result, args =>
            {
                // The share code is kept on review so the presign, confirm and display steps all
                // use it.
                review.shareCode = ((HttpsShareCodeReturn)args[0]).shareCode;
                // The JSON's MD5 and byte length go with the presign request and are sent again
                // unchanged to ConfirmJson.
                Ctrl.PresignJson(review.shareCode, review.MD5, new FileInfo(review.JsonFile).Length);
            });
            Listen(ViewCmd.PresignJson_Result, args =>
            {
                var target = (HttpsUploadFilePart_Return)args[0];
                review.JsonFileKey = target.objectKey;
                if (!target.alreadyExists)
                {
                    // Wait blocks until the upload finishes, so ConfirmJson is sent only after the
                    // file is up. The upload is skipped when the target says the object already
                    // exists.
                    new AliyunOSSHelper().UploadFileWithUrl(target.headers.ContentMD5, target.headers.ContentType, target.uploadUrl, review.JsonFile).Wait();
                }
                Ctrl.ConfirmJson(review.shareCode, review.MD5, new FileInfo(review.JsonFile).Length);
            });
            Listen(ViewCmd.ConfirmJson_Result, args =>
            {
                // Putting the new code in the box makes the Code-based buttons act on this share.
                text_code.Text = review.shareCode;
                Say("分享码 " + review.shareCode);
                Ctrl.ListMyShareCom();
            });
            Listen(ViewCmd.ListMyShareCom_Result, args =>
            {
                list_shares.Items.Clear();
                list_shares.Items.AddRange(((List<HttpsListShareComReturn>)args[0]).ToArray());
            });
            Listen(ViewCmd.GetComponents_Result, args =>
            {
                var shared = (NewHttpsGetComponents_Return)args[0];
                Say(shared.name + "  " + shared.description);
                // Opening continues by fetching the shared design's JSON under the same code.
                Ctrl.DownloadJson(Code);
            });
            Listen(ViewCmd.DownloadJson_Result, args =>
            {
                // The JSON is downloaded synchronously from the URL in the reply and decoded as
                // UTF-8.
                string json = new WebClient { Encoding = System.Text.Encoding.UTF8 }.DownloadString(((HttpsDownloadPartFile_Return)args[0]).url);
                // This reads with the same JsonPartDataConverter that MakeReviewFile uses for JSON
                // input.
                ShowDesign(JsonConvert.DeserializeObject<SchProject>(json, new JsonPartDataConverter()));
                Ctrl.ListIssuePins(Code);
            });
            Listen(ViewCmd.ListIssuePins_Result, args =>
            {
                list_pins.Items.Clear();
                list_pins.Items.AddRange(((List<NewHttpsCreateIssuePins_Return>)args[0]).ToArray());
            });
            // Creating, updating or deleting a pin reloads the whole pin list rather than editing
            // it locally.
            Listen(ViewCmd.CreateIssuePins_Result, args => Ctrl.ListIssuePins(Code));
            Listen(ViewCmd.UpdateIssuePins_Result, args => Ctrl.ListIssuePins(Code));
            Listen(ViewCmd.DeleteIssuePins_Result, args => Ctrl.ListIssuePins(Code));
            Listen(ViewCmd.GetIssuePins_Result, args =>
            {
                var pin = (NewHttpsCreateIssuePins_Return)args[0];
                Say(pin.createdByName + " (" + pin.x + ", " + pin.y + ") " + pin.status + ": " + pin.content);
            });
            // args[0] is the result code and args[1] the token. A non-zero code or a missing token
            // shows the code's message and stops.
            Listen(ViewCmd.GetUploadTempToken13002_Result, args =>
            {
                var token = args[1] as HttpUploadFileToken;
                if ((int)args[0] != 0 || token == null)
                {
                    Say(Global.MsgLang[args[0].ToString()]);
                    return;
                }
                // If a design was prepared in this page, its JSON is PUT to the presigned URL.
                // Otherwise only the token's number is shown.
                if (review != null)
                {
                    new WebClient().UploadFile(token.presignedUrl, "PUT", review.JsonFile);
                }
                Say((review != null ? "已分享到库，编号 " : "令牌，编号 ") + token.dataid);
            });
        }

        /// <summary>
        /// The design file (.DSN, .SchDoc or DranoTro's JSON) read by DranoTro and written as its
        /// JSON beside the program's cache.
        /// </summary>
        internal static ReviewFile MakeReviewFile(string designFile)
        {
            // The extension is compared lower-cased, so ".DSN" counts as ".dsn". Any extension
            // other than the two checked is read as JSON.
            string ext = Path.GetExtension(designFile).ToLowerInvariant();
            SchProject project = (ext == ".dsn" ? DsnGlobal.StreamProperties(designFile)
                : ext == ".schdoc" ? AltiumDesignerEDA.StreamMyProp(designFile, new SchProject())
                : JsonConvert.DeserializeObject<SchProject>(File.ReadAllText(designFile), new JsonPartDataConverter())) ?? throw new InvalidDataException(designFile);
            string folder = Path.Combine(Application.StartupPath, "Cache", "review");
            Directory.CreateDirectory(folder);
            // The JSON is named after the design without its extension, so "board.DSN" becomes
            // Cache\review\board.json under the startup folder. Another design with the same base
            // name writes over it.
            var review = new ReviewFile { FileName = designFile, JsonFile = Path.Combine(folder, Path.GetFileNameWithoutExtension(designFile) + ".json"), time = DateTime.Now };
            File.WriteAllText(review.JsonFile, JsonConvert.SerializeObject(project));
            // This MD5 of the written JSON is the value later sent with PresignJson and
            // ConfirmJson.
            review.MD5 = new AliyunOSSHelper().getFileMd5(review.JsonFile);
            return review;
        }

        /// <summary>
        /// The shared design's parts, page by page (a pin is put at the part chosen), and its first
        /// page drawn.
        /// </summary>
        private void ShowDesign(SchProject project)
        {
            // Only the first page is drawn; with no pages the picture is left as it was.
            SchPageData first = DsnGlobal.GetPagesViewData(project).Pages.FirstOrDefault();
            if (first != null)
            {
                // The bitmap is sized to the picture box and disposed once it has been converted
                // to an Image.
                using (SKBitmap bitmap = first.GetBitmap(picture_design.Width, picture_design.Height, SKColors.White))
                {
                    picture_design.Image = SchViewer.ToImage(bitmap);
                }
            }
            // Parts of type SchPartData from every page are flattened in page order, each paired
            // with its page name.
            designParts = project.Pages.SelectMany(page => page.Parts.OfType<SchPartData>().Select(part => new KeyValuePair<string, SchPartData>(page.PageName, part))).ToList();
            list_design.Items.Clear();
            // Each row shows page name, reference, value and footprint, in the same order as
            // designParts.
            list_design.Items.AddRange(designParts.Select(p => p.Key + "  " + p.Value.Propertys.Reference + "  " + p.Value.Propertys.Value + "  " + p.Value.Propertys.PCB_Footprint).ToArray());
        }

        private void btn_share_Click(object sender, EventArgs e)
        {
            string design = PickFile();
            if (design == null)
            {
                return;
            }
            try
            {
                // If the design cannot be read, the exception text is shown and no request is
                // sent.
                review = MakeReviewFile(design);
            }
            catch (Exception ex)
            {
                Say("无法读取设计: " + ex.Message);
                return;
            }
            // InitShareCom starts the chain; its reply is handled by the InitShareCom_Result
            // listener.
            Sent(Ctrl.InitShareCom(text_name.Text.Trim(), text_desc.Text.Trim()));
        }

        /// <summary>
        /// A review request is not sent while nobody is signed in.
        /// </summary>
        private void Sent(bool sent)
        {
            if (!sent)
            {
                Say(Global.MsgLang["1005"]);
            }
        }

        private void btn_mine_Click(object sender, EventArgs e) => Sent(Ctrl.ListMyShareCom());
        private void btn_open_Click(object sender, EventArgs e) => Sent(Ctrl.GetComponents(Code));
        private void btn_pins_Click(object sender, EventArgs e) => Ctrl.ListIssuePins(Code);
        /// <summary>
        /// The token request is named from the name box and always asks for a ".json" file.
        /// </summary>
        private void btn_token_Click(object sender, EventArgs e) => Global.GetCtr<ShareDSNCtr>().GetUploadTempToken13002(text_name.Text.Trim(), ".json");
        private void btn_readpin_Click(object sender, EventArgs e) { if (SelPin != null) Ctrl.GetIssuePins(Code, SelPin.id); }

        private void btn_delshare_Click(object sender, EventArgs e)
        {
            if (list_shares.SelectedItem is HttpsListShareComReturn share)
            {
                Ctrl.DeleteShareCom(share.shareCode);
                // The share is removed from the list straight away, without waiting for a reply.
                list_shares.Items.Remove(share);
            }
        }

        private void btn_pin_Click(object sender, EventArgs e)
        {
            if (list_design.SelectedIndex >= 0)
            {
                // The selected row's index finds its part. The pin goes at the part's StartPoint,
                // with the page name as its layer.
                var at = designParts[list_design.SelectedIndex];
                Ctrl.CreateIssuePins(Code, new HttpsReviewIssuePinsData { content = text_pin.Text.Trim(), x = at.Value.StartPoint[0], y = at.Value.StartPoint[1], layer = at.Key });
            }
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            if (SelPin != null)
            {
                // The status is changed on the list item itself before the update is sent; the
                // list is then reloaded when the reply arrives.
                SelPin.status = "closed";
                Ctrl.UpdateIssuePins(Code, SelPin.id, SelPin);
            }
        }

        private void btn_delpin_Click(object sender, EventArgs e)
        {
            if (SelPin != null)
            {
                Ctrl.DeleteIssuePins(Code, SelPin.id);
            }
        }
    }
}
