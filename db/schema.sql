-- The touchbase database: the tables that TouchBase.Library reads and writes, and the reference rows the pages need.

CREATE TABLE tbl_country (
  pk_country_id INT AUTO_INCREMENT PRIMARY KEY,
  country_name VARCHAR(100) NOT NULL,
  country_code VARCHAR(10) NOT NULL
);
INSERT INTO tbl_country (pk_country_id, country_name, country_code) VALUES (1, 'India', '+91');

-- weblink
-- Web links (weblink.aspx) and their sub-links (weblinkchild.aspx).
-- isPdf: 0 = no main button, 1 = payment page (link_url gets &WID=n), 2 = PDF (PdffileName), other = plain URL.
CREATE TABLE tbl_weblink (
  pk_weblink_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_group_master_id INT NOT NULL DEFAULT 0,
  link_title VARCHAR(500) NOT NULL,
  aboutweblink TEXT NULL,
  weblinkbanners VARCHAR(500) NULL,
  link_description TEXT NULL,
  isPdf INT NOT NULL DEFAULT 0,
  link_url VARCHAR(1000) NULL,
  PdffileName VARCHAR(500) NULL,
  Mainbtntext VARCHAR(200) NULL,
  youtubelink VARCHAR(1000) NULL
);

-- A sub-link belongs to a web link; fk_parent_child_id set = one of another sub-link's own links.
CREATE TABLE tbl_weblink_child (
  pk_weblink_child_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_weblink_id INT NOT NULL,
  fk_parent_child_id INT NULL,
  Title VARCHAR(500) NOT NULL,
  aboutchildweblink TEXT NULL,
  htmlcode TEXT NULL,
  pdffile VARCHAR(500) NULL,
  logo_image VARCHAR(500) NULL,
  FOREIGN KEY (fk_weblink_id) REFERENCES tbl_weblink (pk_weblink_id),
  FOREIGN KEY (fk_parent_child_id) REFERENCES tbl_weblink_child (pk_weblink_child_id)
);

-- marketplace
-- Club marketplace (Marketplace.aspx, comman.aspx, Thankyou.aspx): districts, clubs, members, payment links
-- (purposes) and the members' payments through a link. Image columns hold the address as the page uses it;
-- Background_image goes as is into the CSS background-image (e.g. url(/images/x.jpg)).
CREATE TABLE tbl_district_master (
  pk_district_master_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  district_number VARCHAR(50) NOT NULL
);

-- A club (group).
CREATE TABLE tbl_group_master (
  pk_group_master_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_district_master_id INT NOT NULL,
  ClubName VARCHAR(200) NOT NULL,
  club_image VARCHAR(500) NOT NULL DEFAULT '',
  Background_image VARCHAR(500) NOT NULL DEFAULT '',
  FOREIGN KEY (fk_district_master_id) REFERENCES tbl_district_master (pk_district_master_id)
);

-- A club member; pk_member_master_profile_id is the member's profile id.
CREATE TABLE tbl_member_master_profile (
  pk_member_master_profile_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_group_master_id INT NOT NULL,
  member_name VARCHAR(200) NOT NULL,
  member_mobile VARCHAR(20) NOT NULL DEFAULT '',
  member_emailid VARCHAR(200) NOT NULL DEFAULT '',
  FOREIGN KEY (fk_group_master_id) REFERENCES tbl_group_master (pk_group_master_id)
);

CREATE TABLE tbl_tshirtsize (
  Pk_tshirtsize_id INT NOT NULL PRIMARY KEY,
  tshirtsize VARCHAR(20) NOT NULL
);
INSERT INTO tbl_tshirtsize VALUES (1, 'S'), (2, 'M'), (3, 'L'), (4, 'XL'), (5, 'XXL');

-- A payment link (purpose) of a club (fk_group_master_id, Marketplace.aspx?ID=). The is* flags (1 = on) switch on
-- the form's fields; remartTitle is the label of the remark field.
CREATE TABLE tbl_instamojo_payment_link (
  pk_payment_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_group_master_id INT NOT NULL,
  Title VARCHAR(500) NOT NULL,
  description TEXT NULL,
  pamount DECIMAL(12,2) NOT NULL DEFAULT 0,
  purposeeventimage VARCHAR(500) NOT NULL DEFAULT '',
  isform TINYINT NOT NULL DEFAULT 0,
  istshirtsize TINYINT NOT NULL DEFAULT 0,
  isfood TINYINT NOT NULL DEFAULT 0,
  ispartner TINYINT NOT NULL DEFAULT 0,
  ispartnername TINYINT NOT NULL DEFAULT 0,
  ispartnermobile TINYINT NOT NULL DEFAULT 0,
  ispartneremailid TINYINT NOT NULL DEFAULT 0,
  ispartnergender TINYINT NOT NULL DEFAULT 0,
  isremartTitle TINYINT NOT NULL DEFAULT 0,
  remartTitle VARCHAR(200) NOT NULL DEFAULT '',
  IsForAllDistricts TINYINT NOT NULL DEFAULT 0,
  FormType TINYINT NOT NULL DEFAULT 0,
  isPersonalname TINYINT NOT NULL DEFAULT 0,
  isPersonalmobile TINYINT NOT NULL DEFAULT 0,
  isPersonalemailid TINYINT NOT NULL DEFAULT 0,
  isPersonaldistrictnumber TINYINT NOT NULL DEFAULT 0,
  isPersonalclubname TINYINT NOT NULL DEFAULT 0,
  FOREIGN KEY (fk_group_master_id) REFERENCES tbl_group_master (pk_group_master_id)
);

-- How a link's amount is split between Instamojo sub-merchants (one row per share); the settlements of a paid
-- payment are made per row (cls_marketplace.GetSegregationListofpaymentlink / UpdateSettlementDetails).
CREATE TABLE tbl_instamojo_paymentlink_combine (
  Pk_combine_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Fk_payment_id INT NOT NULL,
  type VARCHAR(50) NOT NULL,
  submerchant VARCHAR(100) NOT NULL,
  amount DECIMAL(12,2) NOT NULL,
  FOREIGN KEY (Fk_payment_id) REFERENCES tbl_instamojo_payment_link (pk_payment_id)
);

-- One row per member who may pay through a link (the comman.aspx member list), with the member's stored payment
-- address (plongurl), the form's fields, and what the gateway returned (Thankyou.aspx). Fk_member_master_profile_id
-- is tbl_member_master_profile's id (0 allowed for a payer who is not a member), fk_Club_id the member's club.
CREATE TABLE tbl_instamojo_clubuser_memberspayment_master (
  pk_memberpayment_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Fk_payment_id INT NOT NULL,
  Fk_member_master_profile_id INT NULL,
  fk_Club_id INT NULL DEFAULT 0,
  plongurl VARCHAR(1000) NOT NULL DEFAULT '',
  fk_tshirtsize_id INT NOT NULL DEFAULT 0,
  foodtype VARCHAR(50) NOT NULL DEFAULT '0',
  partnername VARCHAR(200) NOT NULL DEFAULT '',
  countryid INT NOT NULL DEFAULT 0,
  partnermobilenumber VARCHAR(20) NOT NULL DEFAULT '',
  partneremailid VARCHAR(200) NOT NULL DEFAULT '',
  partnergender VARCHAR(20) NOT NULL DEFAULT '0',
  remark VARCHAR(1000) NOT NULL DEFAULT '',
  payment_id VARCHAR(100) NULL,
  payment_status VARCHAR(50) NULL,
  payment_request_id VARCHAR(100) NULL,
  payment_mode VARCHAR(20) NULL,
  payment_date DATETIME NULL,
  isFulfilPayment TINYINT NOT NULL DEFAULT 0,
  Det_status VARCHAR(50) NULL,
  Det_seller VARCHAR(500) NULL,
  Det_currency VARCHAR(10) NULL,
  Det_amount VARCHAR(50) NULL,
  Det_name VARCHAR(200) NULL,
  Det_email VARCHAR(200) NULL,
  Det_phone VARCHAR(20) NULL,
  Det_fees VARCHAR(50) NULL,
  Det_total_taxes VARCHAR(50) NULL,
  Det_instrument_type VARCHAR(50) NULL,
  Det_billing_instrument VARCHAR(100) NULL,
  Det_failure VARCHAR(1000) NULL,
  Det_created_at VARCHAR(50) NULL,
  Det_updated_at VARCHAR(50) NULL,
  Det_resource_uri VARCHAR(1000) NULL,
  Det_payoutlink VARCHAR(1000) NULL,
  personal_name VARCHAR(200) NOT NULL DEFAULT '',
  personal_countryid INT NOT NULL DEFAULT 1,
  personal_mobile VARCHAR(20) NOT NULL DEFAULT '',
  personal_emailid VARCHAR(200) NOT NULL DEFAULT '',
  Fk_foodTypeId INT NOT NULL DEFAULT 0,
  district_numberstr VARCHAR(50) NOT NULL DEFAULT '',
  clubnamestr VARCHAR(200) NOT NULL DEFAULT '',
  entry_amount DECIMAL(12,2) NOT NULL DEFAULT 0,
  FOREIGN KEY (Fk_payment_id) REFERENCES tbl_instamojo_payment_link (pk_payment_id)
);

-- Settlements made at Instamojo for a member's payment, one per share (Fk_combine_id).
CREATE TABLE tbl_instamojo_settlement (
  pk_settlement_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Fk_combine_id INT NOT NULL,
  Fk_payment_id INT NOT NULL,
  Fk_member_master_profile_id INT NOT NULL,
  fk_Club_id INT NOT NULL,
  settlement_id VARCHAR(100) NOT NULL,
  submerchant VARCHAR(100) NOT NULL,
  amount DECIMAL(12,2) NOT NULL,
  created VARCHAR(50) NULL,
  success TINYINT NOT NULL,
  message VARCHAR(1000) NULL,
  FOREIGN KEY (Fk_combine_id) REFERENCES tbl_instamojo_paymentlink_combine (Pk_combine_id)
);

-- pay
-- Marketplace payment through Instamojo (Pay.aspx?ID=pk_payment_id, successfully.aspx), on the marketplace tables above.
-- In tbl_instamojo_payment_link, IsForAllDistricts = 1: payers pick any district, then a club of it; else the link's
-- club. FormType 0 = member form (pick club and member), other = guest form (the payer types their details).
-- isPersonal* (1 = on) switch on those fields.
-- In tbl_instamojo_clubuser_memberspayment_master, a guest's entry from Pay.aspx has no member profile and no club
-- (NULL); personal_* are the payer's details as typed (the payment request's buyer), entry_amount the amount shown
-- when they paid.
CREATE TABLE tbl_foodtype (
  Pk_food_id INT NOT NULL PRIMARY KEY,
  foodtype VARCHAR(50) NOT NULL
);
INSERT INTO tbl_foodtype VALUES (1, 'Veg'), (2, 'Non-Veg');

-- Instamojo payment requests made for an entry (cls_marketplace.Paymentlin_addupdatepaymentlindetails); Pk_combine_id
-- ties the entry to the request (pid = Instamojo's payment_request_id).
CREATE TABLE tbl_instamojo_memberpayment_request (
  Pk_combine_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_memberpayment_id INT NOT NULL,
  Fk_payment_id INT NOT NULL,
  Fk_member_master_profile_id INT NOT NULL DEFAULT 0,
  pid VARCHAR(100) NOT NULL,
  puser VARCHAR(500) NULL,
  pphone VARCHAR(20) NULL,
  pemail VARCHAR(200) NULL,
  pbuyer_name VARCHAR(200) NULL,
  pamount DECIMAL(12,2) NOT NULL,
  ppurpose VARCHAR(500) NULL,
  pstatus VARCHAR(50) NULL,
  psend_sms TINYINT(1) NOT NULL,
  psend_email TINYINT(1) NOT NULL,
  psms_status VARCHAR(50) NULL,
  pemail_status VARCHAR(50) NULL,
  pshorturl VARCHAR(500) NULL,
  plongurl VARCHAR(1000) NULL,
  predirect_url VARCHAR(1000) NULL,
  pwebhook VARCHAR(1000) NULL,
  pscheduled_at VARCHAR(50) NULL,
  pexpires_at DATETIME NULL,
  pallow_repeated_payments TINYINT(1) NOT NULL,
  pmark_fulfilled TINYINT(1) NOT NULL,
  pcreated_at DATETIME NULL,
  pmodified_at DATETIME NULL,
  presource_uri VARCHAR(1000) NULL,
  created_on DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (pid),
  FOREIGN KEY (fk_memberpayment_id) REFERENCES tbl_instamojo_clubuser_memberspayment_master (pk_memberpayment_id)
);

-- dues
-- Membership dues (MembershipDuesPay.aspx?ID=pk_membershipdues_id) and district dues (DistrictDuesThankyou.aspx).
-- Background_image is put as is into the page's CSS background-image (e.g. url(/images/x.jpg)).
CREATE TABLE tbl_membershipdues (
  pk_membershipdues_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Title VARCHAR(500) NOT NULL,
  description TEXT NULL,
  purposeeventimage VARCHAR(500) NULL,
  Background_image VARCHAR(500) NULL
);

-- The members who owe the dues; fk_member_master_profile_id is the member's profile id (the page's member list value).
CREATE TABLE tbl_membershipdues_member (
  pk_membership_member_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_membershipdues_id INT NOT NULL,
  fk_member_master_profile_id INT NOT NULL,
  member_name VARCHAR(200) NOT NULL,
  fk_country_id INT NOT NULL DEFAULT 1,
  member_mobile VARCHAR(20) NULL,
  member_emailid VARCHAR(200) NULL,
  UNIQUE KEY (fk_membershipdues_id, fk_member_master_profile_id),
  FOREIGN KEY (fk_membershipdues_id) REFERENCES tbl_membershipdues (pk_membershipdues_id),
  FOREIGN KEY (fk_country_id) REFERENCES tbl_country (pk_country_id)
);

-- A member's fees (one row per fee type); Purpose is the payment request's purpose.
CREATE TABLE tbl_membership_member_fees (
  Pk_membership_member_fees_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_membership_member_id INT NOT NULL,
  Feestypeflag INT NOT NULL,
  feestype VARCHAR(200) NOT NULL,
  feesamount DECIMAL(12,2) NOT NULL,
  Purpose VARCHAR(200) NOT NULL,
  Is_paid TINYINT(1) NOT NULL DEFAULT 0,
  FOREIGN KEY (fk_membership_member_id) REFERENCES tbl_membershipdues_member (pk_membership_member_id)
);

-- Instamojo payment requests made for membership fees (cls_marketplace.Update_MembershipDues_PaymentDetails).
CREATE TABLE tbl_membership_member_fees_paymentrequest (
  pk_paymentrequest_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_membership_member_fees_id INT NOT NULL,
  fk_membershipdues_id INT NOT NULL,
  fk_member_master_profile_id INT NOT NULL,
  Feestypeflag INT NOT NULL,
  pid VARCHAR(100) NOT NULL,
  puser VARCHAR(500) NULL,
  pphone VARCHAR(20) NULL,
  pemail VARCHAR(200) NULL,
  pbuyer_name VARCHAR(200) NULL,
  pamount DECIMAL(12,2) NOT NULL,
  ppurpose VARCHAR(200) NULL,
  pstatus VARCHAR(50) NULL,
  psend_sms TINYINT(1) NOT NULL,
  psend_email TINYINT(1) NOT NULL,
  psms_status VARCHAR(50) NULL,
  pemail_status VARCHAR(50) NULL,
  pshorturl VARCHAR(500) NULL,
  plongurl VARCHAR(1000) NULL,
  predirect_url VARCHAR(1000) NULL,
  pwebhook VARCHAR(1000) NULL,
  pscheduled_at VARCHAR(50) NULL,
  pexpires_at DATETIME NULL,
  pallow_repeated_payments TINYINT(1) NOT NULL,
  pmark_fulfilled TINYINT(1) NOT NULL,
  pcreated_at DATETIME NULL,
  pmodified_at DATETIME NULL,
  presource_uri VARCHAR(1000) NULL,
  created_on DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  FOREIGN KEY (fk_membership_member_fees_id) REFERENCES tbl_membership_member_fees (Pk_membership_member_fees_id)
);

-- District dues, the club members who owe them, and their fees (paid through the gateway, DistrictDuesThankyou.aspx).
CREATE TABLE tbl_district_dues (
  pk_District_Dues_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Title VARCHAR(500) NOT NULL,
  description TEXT NULL
);

CREATE TABLE tbl_districtdues_club_member (
  pk_DistrictDues_Club_member_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_District_Dues_id INT NOT NULL,
  club_name VARCHAR(200) NOT NULL,
  member_name VARCHAR(200) NULL,
  FOREIGN KEY (fk_District_Dues_id) REFERENCES tbl_district_dues (pk_District_Dues_id)
);

-- Is_paid = 1 once the gateway returned payment_status Credit for the fee (cls_marketplace.UpdateDistrictduespaidflag).
CREATE TABLE tbl_districtdues_club_member_fees (
  Pk_DistrictDues_club_member_fees_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_DistrictDues_Club_member_id INT NOT NULL,
  Feestypeflag INT NOT NULL,
  feestype VARCHAR(200) NOT NULL,
  feesamount DECIMAL(12,2) NOT NULL,
  Is_paid TINYINT(1) NOT NULL DEFAULT 0,
  payment_id VARCHAR(100) NULL,
  payment_status VARCHAR(50) NULL,
  payment_request_id VARCHAR(100) NULL,
  paid_on DATETIME NULL,
  FOREIGN KEY (fk_DistrictDues_Club_member_id) REFERENCES tbl_districtdues_club_member (pk_DistrictDues_Club_member_id)
);

-- event
-- Event registration links paid through Cashfree (event_pay_v2.aspx, event_thank_you_v2.aspx; cls_event_v2).
-- Districts, clubs, members, T-shirt sizes and food types are the shared tbl_district_master, tbl_group_master,
-- tbl_member_master_profile, tbl_tshirtsize and tbl_foodtype (above).

-- One row per event payment link (event_pay_v2.aspx?ID=pk_eventpayment_id): page header, form type,
-- the flags that switch optional fields on, and the prefix of the gateway order ids.
CREATE TABLE tbl_eventpayment_link (
  pk_eventpayment_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Title VARCHAR(200) NOT NULL DEFAULT '',
  description TEXT,
  Background_image VARCHAR(500) NOT NULL DEFAULT '',
  purposeeventimage VARCHAR(500) NOT NULL DEFAULT '',
  FormType INT NOT NULL DEFAULT 0,              -- 0 = member pick (district, club, member); else guest form
  IsForAllDistricts INT NOT NULL DEFAULT 0,
  fk_district_master_id INT NOT NULL DEFAULT 0, -- the link's district when not for all districts
  OrderID VARCHAR(20) NOT NULL DEFAULT 'EV',    -- prefix of the gateway order id
  isform INT NOT NULL DEFAULT 0,
  istshirtsize INT NOT NULL DEFAULT 0,
  isfood INT NOT NULL DEFAULT 0,
  ispartner INT NOT NULL DEFAULT 0,
  ispartnername INT NOT NULL DEFAULT 0,
  ispartnermobile INT NOT NULL DEFAULT 0,
  ispartneremailid INT NOT NULL DEFAULT 0,
  ispartnergender INT NOT NULL DEFAULT 0,
  isremartTitle INT NOT NULL DEFAULT 0,
  remartTitle VARCHAR(100) NOT NULL DEFAULT '',
  isremart1Title INT NOT NULL DEFAULT 0,
  remart1Title VARCHAR(100) NOT NULL DEFAULT '',
  isremart2Title INT NOT NULL DEFAULT 0,
  remart2Title VARCHAR(100) NOT NULL DEFAULT '',
  ischeckDesignation INT NOT NULL DEFAULT 0,
  Designationlablingtext VARCHAR(100) NOT NULL DEFAULT '',
  isPersonalname INT NOT NULL DEFAULT 0,
  isPersonaldistrictnumber INT NOT NULL DEFAULT 0,
  isPersonalclubname INT NOT NULL DEFAULT 0
);

CREATE TABLE tbl_eventpayment_designation (
  pk_eventpayment_designation_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_eventpayment_id INT NOT NULL,
  designation_name VARCHAR(100) NOT NULL
);

CREATE TABLE tbl_eventpayment_registration_type (
  pk_registration_type_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_eventpayment_id INT NOT NULL,
  registration_type VARCHAR(100) NOT NULL,
  Amount DECIMAL(12,2) NOT NULL
);

-- Extras of a registration type, sent with the Cashfree order as order_tags (tag_name = tag_value).
CREATE TABLE tbl_eventpayment_registration_extra (
  pk_registration_extra_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_registration_type_id INT NOT NULL,
  tag_name VARCHAR(50) NOT NULL,
  tag_value VARCHAR(200) NOT NULL DEFAULT ''
);

-- One registration per Pay; the Cashfree order is stored against it and marked paid on return.
CREATE TABLE tbl_eventpayment_memberpayment (
  pk_memberpayment_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fk_eventpayment_id INT NOT NULL,
  Fk_member_master_profile_id INT NOT NULL DEFAULT 0,
  member_name VARCHAR(200) NOT NULL DEFAULT '',
  fk_country_id INT NOT NULL DEFAULT 0,
  member_mobile VARCHAR(20) NOT NULL DEFAULT '',
  member_emailid VARCHAR(200) NOT NULL DEFAULT '',
  fk_tshirtsize_id INT NOT NULL DEFAULT 0,
  Fk_foodTypeId INT NOT NULL DEFAULT 0,
  partnername VARCHAR(200) NOT NULL DEFAULT '',
  Partnercountryid INT NOT NULL DEFAULT 0,
  partnermobilenumber VARCHAR(20) NOT NULL DEFAULT '',
  partneremailid VARCHAR(200) NOT NULL DEFAULT '',
  partnergender VARCHAR(20) NOT NULL DEFAULT '0',
  remark VARCHAR(500) NOT NULL DEFAULT '',
  remark1 VARCHAR(500) NOT NULL DEFAULT '',
  remark2 VARCHAR(500) NOT NULL DEFAULT '',
  fk_designation_id INT NOT NULL DEFAULT 0,
  district_numberstr VARCHAR(50) NOT NULL DEFAULT '',
  clubnamestr VARCHAR(200) NOT NULL DEFAULT '',
  fk_registration_type_id INT NOT NULL DEFAULT 0,
  amount DECIMAL(12,2) NOT NULL DEFAULT 0,
  order_id VARCHAR(60) NOT NULL DEFAULT '',
  cf_order_id VARCHAR(60) NOT NULL DEFAULT '',
  payment_session_id VARCHAR(200) NOT NULL DEFAULT '',
  order_status VARCHAR(20) NOT NULL DEFAULT '',
  paid_flag INT NOT NULL DEFAULT 0,
  created_on DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  paid_on DATETIME NULL
);

-- payment
-- Payment.aspx (cls_payment.GetMaster_Data): payment options, UPI apps, UPI handles, banks.
-- The page treats option ids 1 card, 2 UPI, 3 net banking.
CREATE TABLE tbl_payment_option (
  pk_payment_option_id INT PRIMARY KEY,
  payment_option_name VARCHAR(100) NOT NULL
);
INSERT INTO tbl_payment_option VALUES (1, 'Debit / Credit Card'), (2, 'UPI'), (3, 'Net Banking');

CREATE TABLE tbl_upi (
  pk_upi_id INT PRIMARY KEY,
  upi_name VARCHAR(100) NOT NULL,
  upi_image VARCHAR(500) NOT NULL
);
INSERT INTO tbl_upi VALUES
  (1, 'Google Pay', 'Images/noimg.png'),
  (2, 'PhonePe', 'Images/noimg.png'),
  (3, 'Paytm', 'Images/noimg.png'),
  (4, 'BHIM', 'Images/noimg.png');

CREATE TABLE tbl_upi_tag (
  pk_tag_id INT PRIMARY KEY,
  fk_upi_id INT NOT NULL,
  upi_tag_name VARCHAR(50) NOT NULL
);
INSERT INTO tbl_upi_tag VALUES
  (1, 1, '@okaxis'), (2, 1, '@okhdfcbank'), (3, 1, '@okicici'), (4, 1, '@oksbi'),
  (5, 2, '@ybl'), (6, 2, '@ibl'), (7, 2, '@axl'),
  (8, 3, '@paytm'), (9, 3, '@ptyes'), (10, 3, '@ptaxis'),
  (11, 4, '@upi');

CREATE TABLE tbl_bank (
  pk_bank_id INT PRIMARY KEY,
  Bank_Name VARCHAR(150) NOT NULL
);
INSERT INTO tbl_bank VALUES
  (1, 'State Bank of India'), (2, 'HDFC Bank'), (3, 'ICICI Bank'), (4, 'Axis Bank'),
  (5, 'Kotak Mahindra Bank'), (6, 'Punjab National Bank'), (7, 'Bank of Baroda'),
  (8, 'Canara Bank'), (9, 'Union Bank of India'), (10, 'Yes Bank');
